/*
 * Business-layer report service that passes a family id, together with either a date range or a
 * year string, to one IReport object made by DataAccess.CreateReport, and returns its DataSet.
 * Both overloads return null when the factory produced no report object.
 */
namespace FFMS.BLL.ReportManager
{
    using System;
    using FFMS.DALFactory;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data;

    public class ReportManager : FFMS.IBLL.ReportManager.IReportManager
    {

        /// <summary>
        /// 报表接口实现
        /// </summary>
        private FFMS.IDAL.Report.IReport _iReport = FFMS.DALFactory.DataAccess.CreateReport();

        #region IReportManager 成员
        /// <summary>
        /// 按日期区间查询家庭账本费用明细类别表(报表一)
        /// </summary>
        /// <param name="famillyId">家庭Id</param>
        /// <param name="dateTimeFrom">起始时间</param>
        /// <param name="dateTimeTo">终止时间</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllBooksInfo(int famillyId, DateTime dateTimeFrom, DateTime dateTimeTo)
        {
            DataSet returnValue = null;
            if (_iReport != null)
            {
                // The date range is passed through unchanged; this method does not check that
                // dateTimeFrom comes before dateTimeTo.
                returnValue = _iReport.GetAllBooksInfo(famillyId, dateTimeFrom, dateTimeTo);
            }
            return returnValue;
        }

        /// <summary>
        /// 按费用年份查询家庭账本费用明细类别表(报表一)
        /// </summary>
        /// <param name="famillyId">家庭Id</param>
        /// <param name="expenditureYear">费用年份</param>
        /// <returns>一个数据集</returns>
        public DataSet GetAllBooksInfo(int famillyId, string expenditureYear)
        {
            DataSet returnValue = null;
            if (_iReport != null)
            {
                // The year stays a string and is passed as given; it is not parsed or validated
                // here.
                returnValue = _iReport.GetAllBooksInfo(famillyId, expenditureYear);
            }
            // Null when there is no data layer, so callers must handle a missing DataSet.
            return returnValue;
        }

        #endregion
    }
}
