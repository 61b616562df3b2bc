/*
 * Business-layer service for expense categories, backed by one IExpenditure object that
 * DataAccess.CreateExpenditure makes when the manager is constructed. Most methods check that
 * object for null, forward their arguments and return a per-method fallback otherwise. The paged
 * listing also prepares rows for display: it tags each row with an id string, HTML-encodes names
 * and indents child categories under their parents. In that listing, a row whose ExpenditureId
 * equals its ExpenditureParentId is treated as a top-level category and every other row as a
 * child.
 */
namespace FFMS.BLL.ExpenditureManager
{
    using System;
    using FFMS.DALFactory;
    using System.Web;
    using System.Net;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data;
    using System.Collections;
    using System.Data.Common;

    public class ExpenditureManager : FFMS.IBLL.ExpenditureManager.IExpenditureManager
    {

        /// <summary>
        /// 费用类型接口实现
        /// </summary>
        private FFMS.IDAL.Expenditure.IExpenditure _iExpenditure = FFMS.DALFactory.DataAccess.CreateExpenditure();

        #region IExpenditureManager 成员
        /// <summary>
        /// 查询所有
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllExpenditureInfo(int famillyId)
        {
            // Stays null when there is no data layer, so callers must handle a null DataSet.
            DataSet returnValue = null;
            if (_iExpenditure != null)
            {
                returnValue = _iExpenditure.GetAllExpenditureInfo(famillyId);
            }
            return returnValue;
        }
        /// <summary>
        /// 查询所有分页
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllExpenditureInfo(int famillyId, int pageIndex, int pageSize)
        {
            DataSet returnValue = null;
            if (_iExpenditure != null)
            { 
                // The returned DataSet must hold a table named ExpenditureInfo with ExpenditureId,
                // ExpenditureParentId and ExpenditureName columns, because the loop below reads
                // all three by name.
                returnValue = _iExpenditure.GetAllExpenditureInfo(famillyId,pageIndex,pageSize);
                DataTable dt = returnValue.Tables["ExpenditureInfo"];
                // expId is a new string column added only to the in-memory table; the loop fills
                // it for every row.
                dt.Columns.Add("expId", typeof(string));
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The ids are compared as text, so a row counts as a child whenever its id
                    // text differs from its parent id text.
                    if (!dt.Rows[i]["ExpenditureId"].ToString().Equals(dt.Rows[i]["ExpenditureParentId"].ToString()))//子类
                    {
                        // Child tag example: id 7 under parent 3 gives eight &nbsp; entities
                        // followed by e3-7. The tag thus carries the parent id and renders
                        // indented.
                        dt.Rows[i]["expId"] = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;e" + dt.Rows[i]["ExpenditureParentId"].ToString() + "-" + dt.Rows[i]["ExpenditureId"].ToString();
                        // The same eight-space indent is prepended to the encoded name, so the
                        // rendered text is HTML and must not be encoded again.
                        dt.Rows[i]["ExpenditureName"] = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + WebUtility.HtmlEncode(dt.Rows[i]["ExpenditureName"].ToString());

                    }
                    else//父类
                    {
                        // Top-level tag example: id 3 with parent 3 gives e3, which matches the e3
                        // that its children's tags carry before the dash.
                        dt.Rows[i]["expId"] = "e" + dt.Rows[i]["ExpenditureId"].ToString();
                        // Parent names get the same HTML encoding as child names but no indent
                        // prefix.
                        dt.Rows[i]["ExpenditureName"] = WebUtility.HtmlEncode(dt.Rows[i]["ExpenditureName"].ToString());
                    }
                }
                returnValue.GetChanges();
               
            }
            return returnValue;
        }

        /// <summary>
        /// 查询总数
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <returns>总数</returns>
        public int GetAllExpenditureCount(int famillyId)
        {
            // Returns 0 when there is no data layer.
            if (_iExpenditure != null)
            {
                return _iExpenditure.GetAllExpenditureCount(famillyId);
            }
            return 0;
        }

        /// <summary>
        /// 按费用类型代码查询一条记录(修改页面用)
        /// </summary>
        /// <param name="expenditureId">费用类型代码</param>
        /// <returns>一个Arraylist</returns>
        public IList GetExpenditureInfo(int expenditureId)
        {
            // A list is always returned, and it is empty when there is no data layer.
            IList ilist = new ArrayList();
            if (_iExpenditure != null)
            {
                DataSet dataSetExpenditure = _iExpenditure.GetExpenditureInfo(expenditureId);
                foreach (DataTable dt in dataSetExpenditure.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The loop stops at Columns.Count - 1, so the last column of each row is
                        // left out. With four columns, only the values of columns 0 to 2 are
                        // added.
                        for (int i = 0; i < dt.Columns.Count - 1; i++)
                        {
                            // Values are added as ToString() text in column order, so DBNull
                            // becomes an empty string.
                            ilist.Add(dr[i].ToString());
                        }
                    }
                }
            }
            return ilist;
        }

        /// <summary>
        /// 查询顶级费用类型
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllParentExpenditureInfo(int famillyId)
        {
            DataSet returnValue = null;
            if (_iExpenditure != null)
            {
                // The top-level categories come back as the data layer returns them, without the
                // tagging or encoding that the paged listing applies.
                returnValue = _iExpenditure.GetAllParentExpenditureInfo(famillyId);
            }
            return returnValue;
        }

        /// <summary>
        /// 按家庭代码与顶级费用代码查询费用类型
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <param name="expenditureParentId">顶级费用代码</param>
        /// <returns>一个数据集</returns>
        public DataSet GetChildExpenditureInfo(int famillyId, int expenditureParentId)
        {
            if (_iExpenditure != null)
            {
                // The child rows are returned as the data layer gives them, with no tagging or
                // HTML encoding.
                return _iExpenditure.GetChildExpenditureInfo(famillyId, expenditureParentId);
            }
            // Returns null, not an empty DataSet, when there is no data layer.
            return null;
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="expenditureId">费用类型代码</param>
        /// <returns>布尔值</returns>
        public bool isExist(int expenditureId)
        {
            if (_iExpenditure != null)
            {
                return _iExpenditure.isExist(expenditureId);
            }
            // Returns false without a data layer, which callers cannot tell apart from a category
            // that does not exist.
            return false;
        }

        /// <summary>
        /// 是否是父类
        /// </summary>
        /// <param name="expenditureId">费用类型代码</param>
        /// <returns>布尔值</returns>
        public bool isParent(int expenditureId)
        {
            if (_iExpenditure != null)
            {
                return _iExpenditure.isParent(expenditureId);
            }
            // Returns false without a data layer, so the category is then reported as not being a
            // parent.
            return false;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="fam_FamilyId">家庭代码</param>
        /// <param name="expenditureName">费用类型名</param>
        /// <param name="expenditureType">费用类型</param>
        /// <param name="expenditureParentId">父级代码</param>
        /// <returns>插入成功返回零</returns>
        public int Add(int fam_FamilyId, string expenditureName, int expenditureType, int expenditureParentId)
        {
            // The fallback 2 is returned when there is no data layer, which differs from the 0
            // that the summary gives for success.
            int returnValue = 2;
            if (_iExpenditure != null)
            {
                returnValue = _iExpenditure.Add(fam_FamilyId, expenditureName,
                    expenditureType, expenditureParentId);
            }
            return returnValue;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="expenditureIdList">费用类型代码数组</param>
        /// <returns>删除成功返回零</returns>
        public int Delete(IList expenditureIdList)
        {
            // Returns 0 without deleting anything when there is no data layer.
            int returnValue = 0;
            if (_iExpenditure != null)
            {
                // The full id list is passed in one call, with no check here for emptiness or
                // duplicates.
                returnValue = _iExpenditure.Delete(expenditureIdList);
            }
            return returnValue;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="expenditureId">费用类型代码</param>
        /// <param name="fam_FamilyId">家庭代码</param>
        /// <param name="expenditureName">费用类型名</param>
        /// <param name="expenditureType">费用类型</param>
        /// <param name="expenditureParentId">父级代码</param>
        /// <returns>修改成功返回零</returns>
        public int Update(int expenditureId, int fam_FamilyId, string expenditureName,
            int expenditureType, int expenditureParentId, int expenditureStatusFlag)
        {
            int returnValue = 0;
            if (_iExpenditure != null)
            {
                // All six values, including expenditureStatusFlag, are forwarded unchanged;
                // nothing is validated at this layer.
                returnValue = _iExpenditure.Update(expenditureId,
                    fam_FamilyId, expenditureName, expenditureType, expenditureParentId, expenditureStatusFlag);
            }

            return returnValue;
        }
        #endregion
    }
}
