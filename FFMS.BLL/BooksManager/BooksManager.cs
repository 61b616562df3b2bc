/*
 * Business-layer wrapper over the account-book (expense detail) data access object. One IBooks
 * instance is made by DataAccess.CreateBooks when the manager is constructed, and every method
 * goes through it. Each method checks that instance for null; if it is present, the method passes
 * its arguments through unchanged and returns the result, and otherwise it returns a fixed
 * fallback chosen per method. GetBooksInfo is the only method that reshapes data: it flattens a
 * DataSet into a list of strings.
 */
namespace FFMS.BLL.BooksManager
{
    using System;
    using FFMS.DALFactory;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data;
    using System.Collections;
    using System.Data.Common;

    public class BooksManager : FFMS.IBLL.BooksManager.IBooksManager
    {
        /// <summary>
        /// 账本费用明细接口实现
        /// </summary>
        private FFMS.IDAL.Books.IBooks _iBooks = FFMS.DALFactory.DataAccess.CreateBooks();

        #region IBooksManager 成员
        /// <summary>
        /// 按家庭代码查询
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllBooksInfo(int famillyId)
        {
            // Stays null when there is no data layer, so callers of this overload must handle a
            // null DataSet.
            DataSet returnValue = null;
            if (_iBooks != null)
            {
                returnValue = _iBooks.GetAllBooksInfo(famillyId);

            }
            return returnValue;
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">每页记录数</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllBooksInfo(int famillyId, int pageIndex, int pageSize)
        {
            DataSet returnValue = null;
            if (_iBooks != null)
            {
                // pageIndex and pageSize reach the data layer exactly as given; this method checks
                // neither for zero nor for negative values.
                returnValue = _iBooks.GetAllBooksInfo(famillyId, pageIndex, pageSize);
            }
            return returnValue;
        }

        /// <summary>
        /// 分页(日期)
        /// </summary>
        /// <param name="famillyId">家庭代码</param>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="beginDateTime">起始时间</param>
        /// <param name="endDateTime">终止时间</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllBooksInfo(int famillyId, int pageIndex, int pageSize,DateTime beginDateTime,DateTime endDateTime)
        {
            DataSet returnValue = null;
            if (_iBooks != null)
            {
                // The date bounds are forwarded as given; this method does not check that
                // beginDateTime comes before endDateTime.
                returnValue = _iBooks.GetAllBooksInfo(famillyId, pageIndex, pageSize,beginDateTime,endDateTime);
            }
            return returnValue;
        }

        /// <summary>
        /// 查询一共有多少记录
        /// </summary>
        /// <param name="familyId">家庭代码</param>
        /// <returns>一共有多少记录</returns>
        public int GetAllBooksCount(int familyId)
        {
            // The fallback count is 1, not 0, when there is no data layer.
            int returnValue = 1;
            if (_iBooks != null)
            {
                returnValue = _iBooks.GetAllBooksCount(familyId);

            }
            return returnValue;
        }

        /// <summary>
        /// 查询一共有多少记录
        /// </summary>
        /// <param name="familyId">家庭代码</param>
        /// <param name="beginDateTime">起始时间</param>
        /// <param name="endDateTime">终止时间</param>
        /// <returns>一共有多少记录</returns>
        public int GetAllBooksCount(int familyId,DateTime beginDateTime,DateTime endDateTime)
        {
            // Uses the same fallback of 1 as the undated overload; the date window is forwarded
            // unchanged.
            int returnValue = 1;
            if (_iBooks != null)
            {
                returnValue = _iBooks.GetAllBooksCount(familyId,beginDateTime,endDateTime);

            }
            return returnValue;
        }
      
        /// <summary>
        /// 按账本费用明细ID查询账本费用记录
        /// </summary>
        /// <param name="booksid">账本费用明细ID</param>
        /// <returns>一个数组</returns>
        public IList GetBooksInfo(int booksid)
        {
            // A list is always returned, and it is empty when there is no data layer.
            IList ilist = new ArrayList();
            if (_iBooks != null)
            {
                DataSet dataSetBooks = _iBooks.GetBooksInfo(booksid);
                // Rows of every table are flattened into one list in table, row, then column
                // order, so callers read fields by position. For example, one row with three
                // columns gives items 0, 1 and 2, and a second row would continue at item 3.
                foreach (DataTable dt in dataSetBooks.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            // Each value is stored as its ToString() text, so a DBNull field
                            // becomes an empty string rather than null.
                            ilist.Add(dr[i].ToString());
                        }
                    }
                }
            }
            return ilist;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="booksidList">账本费用ID集</param>
        /// <returns>删除成功返回零</returns>
        public int Delete(IList booksidList)
        {
            // With no data layer nothing is deleted and 0 is returned.
            int returnValue = 0;
            if (_iBooks != null)
            {
                // The whole id list goes to the data layer in one call; this layer does not check
                // it for emptiness or duplicates.
                returnValue = _iBooks.Delete(booksidList);
            }

            return returnValue;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="userId">用户代码</param>
        /// <param name="expId">费用类型代码</param>
        /// <param name="expDate">费用日期</param>
        /// <param name="expSum">费用金额</param>
        /// <param name="remark">备注</param>
        /// <param name="bookId">账本编号</param>
        /// <returns>修改成功返回零</returns>
        public int Update(int bookId, int userId, int expId, DateTime expDate, double expSum, string remark)
        {
            // Returns 0 without calling anything when there is no data layer.
            int returnValue = 0;
            if (_iBooks != null)
            {
                returnValue = _iBooks.Update(bookId, userId, expId, expDate,
                    expSum, remark);
            }

            return returnValue;
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="userId">用户代码</param>
        /// <param name="expId">费用类型代码</param>
        /// <param name="expDate">费用日期</param>
        /// <param name="expSum">费用金额</param>
        /// <param name="remark">备注</param>
        /// <returns>插入成功返回零</returns>
        public int Add(int userId, int expId, DateTime expDate,
            double expSum, string remark)
        {
            // The fallback 2 is returned when there is no data layer, and it differs from the 0
            // that the summary gives for success.
            int returnValue = 2;
            if (_iBooks != null)
            {
                returnValue = _iBooks.Add(userId,expId, expDate,
                    expSum, remark);
            }
            return returnValue;
        }
        #endregion
    }
}
