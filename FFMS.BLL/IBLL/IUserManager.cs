namespace FFMS.IBLL.UserManager
{
    using System.Collections;
    using System.Data;

    /// <summary>
    /// 用户管理接口
    /// </summary>
    public interface IUserManager
    {
        /// <summary>
        /// 查询家庭所属用户
        /// </summary>
        DataSet GetAllFamillyMemberInfo(int famillyId);

        /// <summary>
        /// 查询家庭所属用户（分页）
        /// </summary>
        DataSet GetAllFamillyMemberInfo(int famillyId, int pageIndex, int pageSize);

        /// <summary>
        /// 查询家庭成员总数
        /// </summary>
        int GetAllFamillyCount(int famillyId);

        /// <summary>
        /// 按家庭代码和用户代码查询用户(修改页面)
        /// </summary>
        IList GetFamillyMemberInfo(int famillyId, int userId);

        /// <summary>
        /// 按用户名查询用户家庭和权限代码
        /// </summary>
        IList GetFamilyIdAndPermissionCode(string userName);

        /// <summary>
        /// 用户登录
        /// </summary>
        int Login(string userName, string userPwd);

        /// <summary>
        /// 新增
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
