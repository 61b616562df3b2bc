using System;
using System.Data;

namespace FFMS.IDAL.Report
{
    /// <summary>
    /// 报表数据访问接口
    /// </summary>
    public interface IReport
    {
        /// <summary>
        /// 得到家庭所有账目信息
        /// </summary>
        DataSet GetAllBooksInfo(int familyId, DateTime dateTimeFrom, DateTime dateTimeTo);

        /// <summary>
        /// 按费用年份得到家庭各费用类型的每月合计
        /// </summary>
        DataSet GetAllBooksInfo(int familyId, string expenditureYear);
    }
}
