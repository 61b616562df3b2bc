/*
 * Builds the data for expense reports. It returns a family's active entries within a date range,
 * and a per-category yearly table with one column per month plus an overall column. Both methods
 * fill a DataSet whose table is named beuView through DalHelp.
 */
using System;
using System.Collections.Generic;
using FFMS.IDAL.Report;
using System.Data;
using System.Data.SqlClient;
using FFMS.Common;
namespace FFMS.DAL.Report
{
    public class Report : IReport
    {
        /// <summary>
        /// 得到家庭所有账目信息
        /// </summary>
        /// <param name="familyId">家庭Id</param>
        /// <param name="dateTimeFrom">查询开始时间</param>
        /// <param name="dateTimeTo">查询结束时间</param>
        /// <returns>数据集（DataSet）</returns>
        public DataSet GetAllBooksInfo(int familyId, DateTime dateTimeFrom, DateTime dateTimeTo)
        {
            DataSet reValue = new DataSet("ExpenditureReport");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlparam = new Dictionary<string, string>();
            sqlparam.Add("@familyId", familyId.ToString());
            sqlparam.Add("@dateTimeFrom", dateTimeFrom.ToString());
            sqlparam.Add("@dateTimeTo", dateTimeTo.ToString());
            // Unlike Books.GetAllBooksInfo, this query returns expName and Exp_ExpenditureId. Only
            // active entries (BooksStatusFlag=0) whose date falls within the inclusive range are
            // included.
            dalHelp.Fill("select expName,ExpenditureType,ExpenditureDate,ExpenditureMoney ,Exp_ExpenditureId from beuView where fam_familyid=@familyId and BooksStatusFlag=0 and ExpenditureDate between @dateTimeFrom and @dateTimeTo", reValue, new string[1] { "beuView" }, sqlparam);
            return reValue;
        }
        /// <summary>
        /// Groups the view by expense category within the requested year. For each group it calls
        /// dbo.FFMS_Sum once for each of the numbers 1 to 12, with the columns aliased by month
        /// name, and once with 13, aliased "entire".
        /// </summary>
        public DataSet GetAllBooksInfo(int familyId, string expenditureYear)
        {
            DataSet reValue = new DataSet("ExpenditureYearReport");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlparam = new Dictionary<string, string>();
            sqlparam.Add("@familyId", familyId.ToString());
            sqlparam.Add("@expenditureYear", expenditureYear.ToString());
            // The family and year filters are in HAVING rather than WHERE, and they work because
            // Fam_FamilyId and year(ExpenditureDate) are both grouping columns. This query has no
            // BooksStatusFlag condition.
            dalHelp.Fill("select expName ,ExpenditureType,dbo.FFMS_Sum(1,Exp_ExpenditureId)as january,dbo.FFMS_Sum(2,Exp_ExpenditureId)as february,dbo.FFMS_Sum(3,Exp_ExpenditureId)as march,dbo.FFMS_Sum(4,Exp_ExpenditureId)as april,dbo.FFMS_Sum(5,Exp_ExpenditureId)as may,dbo.FFMS_Sum(6,Exp_ExpenditureId)as june,dbo.FFMS_Sum(7,Exp_ExpenditureId)as july,dbo.FFMS_Sum(8,Exp_ExpenditureId)as august,dbo.FFMS_Sum(9,Exp_ExpenditureId)as september,dbo.FFMS_Sum(10,Exp_ExpenditureId)as october,dbo.FFMS_Sum(11,Exp_ExpenditureId)as november,dbo.FFMS_Sum(12,Exp_ExpenditureId)as december,dbo.FFMS_Sum(13,Exp_ExpenditureId)as entire from beuview group by Exp_ExpenditureId,expName,year(ExpenditureDate),ExpenditureType,Fam_FamilyId having (Fam_FamilyId=@familyId and year(ExpenditureDate)=@expenditureYear) ", reValue, new string[1] { "beuView" }, sqlparam);
            return reValue;
        }
    }
}
