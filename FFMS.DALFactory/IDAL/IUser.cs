using System.Collections;
using System.Data;

namespace FFMS.IDAL.User
{
    /// <summary>
    /// 用户数据访问接口
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// 得到该家庭所有成员信息
        /// </summary>
        DataSet GetAllFamillyMemberInfo(int famillyId);

        /// <summary>
        /// 得到该家庭成员信息----带分页
        /// </summary>
        DataSet GetAllFamillyMemberInfo(int famillyId, int pageIndex, int pageSize);

        /// <summary>
        /// 得到该家庭成员的个数
        /// </summary>
        int GetAllFamillyCount(int famillyId);

        /// <summary>
        /// 得到成员信息
        /// </summary>
        DataSet GetFamillyMemberInfo(int famillyId, int userId);

        /// <summary>
        /// 通过用户名取得用户的家庭Id、权限代码和用户Id
        /// </summary>
        IList GetFamilyIdAndPermissionCode(string userName);

        /// <summary>
        /// 通过用户名密码登陆
        /// </summary>
        int Login(string userName, string userPwd);

        /// <summary>
        /// 添加
        /// </summary>
        int Add(string realName, int famillyId, int permissionId, string acount, string passWord);

        /// <summary>
        /// 删除
        /// </summary>
        int Delete(IList userIdList);

        /// <summary>
        /// 修改
        /// </summary>
        int Update(int UserId, int fam_FamilyId, string RealName, string Acount, string PassWord);
    }
}
