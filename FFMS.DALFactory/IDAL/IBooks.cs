using System;
using System.Collections;
using System.Data;

namespace FFMS.IDAL.Books
{
    /// <summary>
    /// 账本费用明细数据访问接口
    /// </summary>
    public interface IBooks
    {
        /// <summary>
        /// 得到全部账目信息
        /// </summary>
        DataSet GetAllBooksInfo(int familyId);

        /// <summary>
        /// 得到账目信息---带有分页查询
        /// </summary>
        DataSet GetAllBooksInfo(int familyId, int pageIndex, int pageSize);

        /// <summary>
        /// 得到账目信息---带有分页查询(日期)
        /// </summary>
        DataSet GetAllBooksInfo(int famillyId, int pageIndex, int pageSize, DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// 得到账目个数
        /// </summary>
        int GetAllBooksCount(int familyId);

        /// <summary>
        /// 得到账目个数(日期)
        /// </summary>
        int GetAllBooksCount(int familyId, DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// 得到账目信息
        /// </summary>
        DataSet GetBooksInfo(int booksid);

        /// <summary>
        /// 账目删除
        /// </summary>
        int Delete(IList booksidList);

        /// <summary>
        /// 账目修改
        /// </summary>
        int Update(int bookId, int userId, int expId, DateTime expDate, double expSum, string remark);

        /// <summary>
        /// 账目添加
        /// </summary>
        int Add(int userId, int expId, DateTime expDate, double expSum, string remark);
    }
}
