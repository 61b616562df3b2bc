namespace FFMS.IBLL.BooksManager
{
    using System;
    using System.Collections;
    using System.Data;

    /// <summary>
    /// 账本费用明细管理接口
    /// </summary>
    public interface IBooksManager
    {
        /// <summary>
        /// 按家庭代码查询
        /// </summary>
        DataSet GetAllBooksInfo(int famillyId);

        /// <summary>
        /// 分页
        /// </summary>
        DataSet GetAllBooksInfo(int famillyId, int pageIndex, int pageSize);

        /// <summary>
        /// 分页(日期)
        /// </summary>
        DataSet GetAllBooksInfo(int famillyId, int pageIndex, int pageSize, DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// 查询一共有多少记录
        /// </summary>
        int GetAllBooksCount(int familyId);

        /// <summary>
        /// 查询一共有多少记录(日期)
        /// </summary>
        int GetAllBooksCount(int familyId, DateTime beginDateTime, DateTime endDateTime);

        /// <summary>
        /// 按账本费用明细ID查询账本费用记录
        /// </summary>
        IList GetBooksInfo(int booksid);

        /// <summary>
        /// 删除
        /// </summary>
        int Delete(IList booksidList);

        /// <summary>
        /// 修改
        /// </summary>
        int Update(int bookId, int userId, int expId, DateTime expDate, double expSum, string remark);

        /// <summary>
        /// 新增
        /// </summary>
        int Add(int userId, int expId, DateTime expDate, double expSum, string remark);
    }
}
