namespace FFMS.IBLL.PermissionManager
{
    /// <summary>
    /// 权限管理接口
    /// </summary>
    public interface IPermissionManager
    {
        /// <summary>
        /// 验证用户访问权限
        /// </summary>
        int isAccess(string url, char[] code);
    }
}
