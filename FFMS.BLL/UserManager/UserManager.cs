/*
 * Business-layer user service for family members, backed by one IUser object that
 * DataAccess.CreateUser makes when the manager is built. Each method checks that object for null
 * and forwards its arguments unchanged, returning a per-method fallback otherwise. The listing
 * methods return DataSets as they come. GetFamillyMemberInfo flattens a member's DataSet into a
 * list of strings, while GetFamilyIdAndPermissionCode returns the data layer's list as it is.
 * Login, Add, Delete and Update report their outcomes as integer codes.
 */
namespace FFMS.BLL.UserManager
{
    using FFMS.DALFactory;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data;
    using System.Collections;
    using System.Data.Common;

    public class UserManager : FFMS.IBLL.UserManager.IUserManager
    {
        /// <summary>
        ///用户管理接口实现
        /// </summary>
        private FFMS.IDAL.User.IUser _iUser = FFMS.DALFactory.DataAccess.CreateUser();

        #region IUserManager Members
        /// <summary>
        /// 查询家庭所属用户
        /// </summary>
        /// <param name="famillyId">家庭ID</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllFamillyMemberInfo(int famillyId)
        {
            // Stays null when there is no data layer, so callers must handle a null DataSet.
            DataSet returnValue = null;
            if (_iUser != null)
            {
                returnValue = _iUser.GetAllFamillyMemberInfo(famillyId);
            }
            return returnValue;
        }

        /// <summary>
        /// 查询家庭所属用户（分页）
        /// </summary>
        /// <param name="famillyId">家庭ID</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="pageSize">每页记录数</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllFamillyMemberInfo(int famillyId, int pageIndex, int pageSize)
        {
            DataSet returnValue = null;
            if (_iUser != null)
            {
                // pageIndex and pageSize are forwarded as given, with no range check here.
                returnValue = _iUser.GetAllFamillyMemberInfo(famillyId, pageIndex, pageSize);
            }
            return returnValue;
        }

        /// <summary>
        /// 查询家庭成员总数
        /// </summary>
        /// <param name="famillyId">家庭ID</param>
        /// <returns>家庭成员总数</returns>
        public int GetAllFamillyCount(int famillyId)
        {
            // The fallback count is 1, not 0, when there is no data layer.
            int returnValue = 1;
            if (_iUser != null)
            {
                returnValue = _iUser.GetAllFamillyCount(famillyId);
            }

            return returnValue;
        }

        /// <summary>
        /// 按家庭代码和用户代码查询用户(修改页面)
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <param name="userId">用户代码</param>
        /// <returns>一个ArrayList</returns>
        public IList GetFamillyMemberInfo(int famillyId, int userId)
        {
            // A list is always returned, and it is empty when there is no data layer.
            IList ilist = new ArrayList();
            if (_iUser != null)
            {
                DataSet dataSetUser = _iUser.GetFamillyMemberInfo(famillyId, userId);
                foreach (DataTable dt in dataSetUser.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The loop stops at Columns.Count - 1, so the last column of each row is
                        // left out. A row with five columns yields four strings, in column order.
                        for (int i = 0; i < dt.Columns.Count - 1; i++)
                        {
                            // Each value is stored as its ToString() text, so DBNull becomes an
                            // empty string.
                            ilist.Add(dr[i].ToString());
                        }
                    }
                }
            }

            return ilist;
        }

        /// <summary>
        /// 按用户名查询用户家庭和权限代码
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns>一个IList</returns>
        public IList GetFamilyIdAndPermissionCode(string userName)
        {
            // Unlike GetFamillyMemberInfo, this method returns null, not an empty list, when there
            // is no data layer.
            IList ilist = null;
            if (_iUser != null)
            {
                ilist = _iUser.GetFamilyIdAndPermissionCode(userName);
            }
            return ilist;
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="userPwd">密码</param>
        /// <returns>是否登陆成功返回零</returns>
        public int Login(string userName, string userPwd)
        {
            // The fallback is 0, the data layer's code for a wrong password, so a missing data
            // layer lets no one in.
            int returnValue = 0;
            if (_iUser != null)
            {
                // The user name and password are passed through unchanged, and the data layer's
                // code is returned as is.
                returnValue = _iUser.Login(userName, userPwd);
            }
            return returnValue;
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="realName">姓名</param>
        /// <param name="famillyId">家庭代码</param>
        /// <param name="permissionId">权限代码</param>
        /// <param name="acount">用户名</param>
        /// <param name="passWord">密码</param>
        /// <returns>返回零则插入成功</returns>
        public int Add(string realName, int famillyId, int permissionId, string acount, string passWord)
        {
            // The fallback 2 is returned when there is no data layer, which differs from the 0
            // that the summary gives for success.
            int returnValue = 2;
            if (_iUser != null)
            {
                // The account name and password reach the data layer exactly as passed in; this
                // method does not check them.
                returnValue = _iUser.Add(realName, famillyId, permissionId, acount, passWord);
            }
            return returnValue;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="userIdList">用户代码集</param>
        /// <returns>返回零则删除成功</returns>
        public int Delete(IList userIdList)
        {
            // Returns 0 without deleting anything when there is no data layer.
            int returnValue = 0;
            if (_iUser != null)
            {
                // The full id list is passed in one call, with no check here for emptiness or
                // duplicates.
                returnValue = _iUser.Delete(userIdList);
            }

            return returnValue;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="UserId">用户代码</param>
        /// <param name="fam_FamilyId">家庭代码</param>
        /// <param name="RealName">姓名</param>
        /// <param name="Acount">用户名</param>
        /// <param name="PassWord">密码</param>
        /// <returns>返回零则修改成功</returns>
        public int Update(int UserId, int fam_FamilyId, string RealName, string Acount, string PassWord)
        {
            int returnValue = 0;
            if (_iUser != null)
            {
                // All five values are forwarded unchanged; this method does not check them.
                returnValue = _iUser.Update(UserId, fam_FamilyId,
                     RealName, Acount, PassWord);
            }

            return returnValue;
        }
        #endregion
    }
}
