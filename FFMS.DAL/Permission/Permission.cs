/*
 * Decides whether a permission code allows access to a page URL. The URL is looked up in the
 * PageUrl table, and the row's id is used as an index into the user's permission code characters,
 * where '1' at that position allows access.
 */
using System;
using System.Collections.Generic;
using FFMS.IDAL.Permission;
using FFMS.Common;
namespace FFMS.DAL.Permission
{
    public class Permission : IPermission
    {
        /// <summary>
        /// 判断用户是否有权限访问URL页面
        /// </summary>
        /// <param name="url">页面URL</param>
        /// <param name="code">权限代码</param>
        /// <returns>-1,页面不存在；1，可以访问；2，该页面禁止访问</returns>
        public int isAccess(string url, char[] code)
        {
            int state = 0;
            // An unknown URL returns -1 before the id lookup, so the id query always finds a row.
            if (!isExist(url))//如果该页面不存在
            {
                state = -1;
                return state;
            }
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlsParam = new Dictionary<string, string>();
            sqlsParam.Add("@url", url);
            object dbValue = dalHelp.ExecuteScalar("select id from PageUrl where PageUrl=@url", sqlsParam);

            int permissonId = Convert.ToInt32(dbValue);
            // An id outside 0 to code.Length-1 throws ArgumentOutOfRangeException instead of
            // reading out of bounds.
            if (!(code.Length > permissonId && permissonId >= 0))
                throw new ArgumentOutOfRangeException("PageUrl表中出现人为输入错误！请检查修改");
            // For example, with code "0110" and id 2, code[2] is '1', so the result is 1. With id
            // 3 the result would be 2.
            if (code[permissonId].Equals('1'))
            {
                state = 1;//授予访问权限
            }
            else
            {
                state = 2;//未授予访问权限
            }
            return state;
        }
        /// <summary>
        /// 判断指定URL页面是否存在
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns>true,存在；false，不存在</returns>
        private bool isExist(string url)
        {
            bool flag = true;

            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlsParam = new Dictionary<string, string>();
            sqlsParam.Add("@url", url);
            int result = Convert.ToInt32(dalHelp.ExecuteScalar("select count(*) from PageUrl where PageUrl=@url", sqlsParam));
            if (result <= 0)
            {
                flag = false;
            }

            return flag;
        }
    }
}
