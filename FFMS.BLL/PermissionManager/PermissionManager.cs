/*
 * Business-layer access check that forwards a URL and a permission-code character array to one
 * IPermission object created by DataAccess.CreatePermission, and returns that object's integer
 * verdict.
 */
namespace FFMS.BLL.PermissionManager
{
    using FFMS.DALFactory;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    public class PermissionManager : FFMS.IBLL.PermissionManager.IPermissionManager
    {

        /// <summary>
        /// 连接权限接口实现
        /// </summary>
        private FFMS.IDAL.Permission.IPermission _iPermission = FFMS.DALFactory.DataAccess.CreatePermission();

        #region IPermissionManager 成员
        /// <summary>
        /// 验证用户访问权限
        /// </summary>
        /// <param name="url">Url地址</param>
        /// <param name="code">权限代码</param>
        /// <returns>一个整数</returns>
        public int isAccess(string url, char[] code)
        {
            if (_iPermission != null)
            {
                // The url and code array reach the data layer unchanged; no check is made here.
                return _iPermission.isAccess(url, code);
            }
            else
            {
                // Returns 2 without any check when there is no data layer.
                return 2;
            }

        }
        #endregion
    }
}
