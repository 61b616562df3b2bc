namespace FFMS.IDAL.Permission
{
    /// <summary>
    /// 权限数据访问接口
    /// </summary>
    public interface IPermission
    {
        /// <summary>
        /// 判断用户是否有权限访问URL页面
        /// </summary>
        /// <returns>-1,页面不存在；1，可以访问；2，该页面禁止访问</returns>
        int isAccess(string url, char[] code);
    }
}
