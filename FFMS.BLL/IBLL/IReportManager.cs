namespace FFMS.IBLL.ReportManager
{
    using System;
    using System.Data;

    /// <summary>
    /// 报表管理接口
    /// </summary>
    public interface IReportManager
    {
        /// <summary>
        /// 按日期区间查询家庭账本费用明细类别表(报表一)
        /// </summary>
        DataSet GetAllBooksInfo(int famillyId, DateTime dateTimeFrom, DateTime dateTimeTo);

        /// <summary>
        /// 按费用年份查询家庭账本费用明细类别表(报表一)
        /// </summary>
        DataSet GetAllBooksInfo(int famillyId, string expenditureYear);
    }
}
