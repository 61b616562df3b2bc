/*
 * Reads and writes household expense entries: the read methods query the beuView view, and the
 * write methods change the BooksInfo table. Each method creates its own DalHelp and passes every
 * SQL parameter as a string in a name-to-value dictionary. List queries and counts only include
 * rows with BooksStatusFlag=0, and Delete sets that flag to 1 instead of removing rows. The count
 * methods use the same family and date filters as the matching paged queries, so a caller can work
 * out how many pages there are.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FFMS.IDAL.Books;
using System.Data;
using FFMS.Common;
namespace FFMS.DAL.Books
{
    public class Books : IBooks
    {
        /// <summary>
        /// 得到全部账目信息
        /// </summary>
        /// <param name="familyId">家庭Id</param>
        /// <returns>数据集</returns>
        public DataSet GetAllBooksInfo(int familyId)
        {
            // The DataSet is named "Books", and the array passed to Fill names the result table
            // "beuView". Callers of every read method in this class get the same table name.
            DataSet booksDataSet = new DataSet("Books");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@familyId", familyId.ToString());
            // There is no ORDER BY clause, so rows come back in whatever order the database
            // returns them. Entries that Delete marked with BooksStatusFlag=1 are left out.
            dalHelp.Fill("select ExpenditureName,ExpenditureType,ExpenditureDate,RealName,ExpenditureMoney,Remark from beuView where fam_familyid=@familyId and BooksStatusFlag=0", booksDataSet, new string[1] { "beuView" }, sqlParam);
            return booksDataSet;
        }
        /// <summary>
        /// 得到账目信息---带有分页查询
        /// 备注：分页公式：pageSize*pageIndex 

        /// </summary>
        /// <param name="familyId">家庭Id</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="pageSize">每页显示的行数</param>
        /// <returns>数据集</returns>
        public DataSet GetAllBooksInfo(int familyId, int pageIndex, int pageSize)
        {
            DataSet booksDataSet = new DataSet("Books");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlparam = new Dictionary<string, string>();
            sqlparam.Add("@pageSize", pageSize.ToString());
            sqlparam.Add("@familyId", familyId.ToString());
            sqlparam.Add("@pageIndex", pageIndex.ToString());
            // ROW_NUMBER numbers the family's active entries from newest ExpenditureDate down,
            // with booksid desc breaking ties so each row gets a fixed position. The outer WHERE
            // keeps positions (pageIndex-1)*pageSize+1 through pageIndex*pageSize, so pageIndex
            // counts from 1. For example, pageIndex 3 and pageSize 10 give rows 21 to 30.
            // pageIndex 0 gives the range -9 to 0, which matches no rows.
            string sqlstr = "select * from  ( select ROW_NUMBER() over (order by ExpenditureDate Desc,booksid desc) AS RowNumber,* FROM beuView where fam_FamilyId=@familyId and BooksStatusFlag=0) A WHERE RowNumber between cast((@pageIndex-1) as int)* cast(@pagesize as int)+1 AND cast(@pageIndex as int)*cast(@pagesize as int) and fam_FamilyId=@familyId";
            dalHelp.Fill(sqlstr, booksDataSet, new string[1] { "beuView" }, sqlparam);
            return booksDataSet;

        }
        /// <summary>
        /// 得到账目信息---带有分页查询
        /// 备注：分页公式：pageSize*pageIndex 

        /// </summary>
        /// <param name="famillyId">家庭编号</param>
        /// <param name="pageIndex">所查页码</param>
        /// <param name="pageSize">每页长度</param>
        /// <param name="beginDateTime">查询起始时间</param>
        /// <param name="endDateTime">查询结束时间</param>
        /// <returns>数据集</returns>
        public DataSet GetAllBooksInfo(int famillyId, int pageIndex, int pageSize, DateTime beginDateTime, DateTime endDateTime)
        {
            DataSet booksDataSet = new DataSet("Books");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlparam = new Dictionary<string, string>();
            sqlparam.Add("@pageSize", pageSize.ToString());
            sqlparam.Add("@famillyId", famillyId.ToString());
            sqlparam.Add("@pageIndex", pageIndex.ToString());
            sqlparam.Add("@beginDateTime", beginDateTime.ToString());
            sqlparam.Add("@endDateTime", endDateTime.ToString());
            // The date range is applied inside the numbered subquery, so row numbers count only
            // entries within the range. SQL BETWEEN includes both beginDateTime and endDateTime.
            // The paging arithmetic is the same as in the three-argument overload.
            string sqlstr = "select * from  ( select ROW_NUMBER() over (order by ExpenditureDate Desc,booksid desc) AS RowNumber,* FROM beuView where Fam_Familyid=@famillyId and BooksStatusFlag=0 and ExpenditureDate between @beginDateTime and @endDateTime) A WHERE RowNumber between cast((@pageIndex-1) as int)* cast(@pagesize as int)+1 AND cast(@pageIndex as int)*cast(@pagesize as int) and Fam_Familyid=@famillyId and BooksStatusFlag=0 and ExpenditureDate between @beginDateTime and @endDateTime ";

            dalHelp.Fill(sqlstr, booksDataSet, new string[1] { "beuView" }, sqlparam);
            return booksDataSet;

        }
        /// <summary>
        /// 得到账目个数
        /// </summary>
        /// <param name="familyId">家庭Id</param>
        /// <returns>账目个数</returns>
        public int GetAllBooksCount(int familyId)
        {
            int count = 0;
            DalHelp dalhelp = new DalHelp();
            Dictionary<string, string> sqlparam = new Dictionary<string, string>();
            sqlparam.Add("@familyId", familyId.ToString());
            // count(*) returns a single value, which Convert.ToInt32 turns into the method's
            // result. The filter matches the paged query with no dates, so the count equals the
            // total rows that query can page through.
            count = Convert.ToInt32(dalhelp.ExecuteScalar("select count(*) from beuView where fam_FamilyId=@familyId and BooksStatusFlag=0", sqlparam));
            return count;
        }
        /// <summary>
        /// 得到账目个数
        /// </summary>
        /// <param name="familyId">家庭编号</param>
        /// <param name="beginDateTime">查询起始时间</param>
        /// <param name="endDateTime">查询结束时间</param>
        /// <returns>账目个数</returns>
        public int GetAllBooksCount(int familyId, DateTime beginDateTime, DateTime endDateTime)
        {
            int count = 0;
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlparam = new Dictionary<string, string>();
            sqlparam.Add("@familyId", familyId.ToString());
            sqlparam.Add("@beginDateTime", beginDateTime.ToString());
            sqlparam.Add("@endDateTime", endDateTime.ToString());
            // The filters here are the same as in the dated paged query, so this count matches the
            // rows it can return.
            count = Convert.ToInt32(dalHelp.ExecuteScalar("select count(*) from beuView where fam_FamilyId=@familyId and BooksStatusFlag=0 and ExpenditureDate between @beginDateTime and @endDateTime", sqlparam));
            return count;
        }
        /// <summary>
        /// 得到账目信息
        /// </summary>
        /// <param name="booksid">账目编号</param>
        /// <returns>账目信息</returns>
        public DataSet GetBooksInfo(int booksid)
        {
            DataSet booksDataSet = new DataSet("Books");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlparam = new Dictionary<string, string>();
            sqlparam.Add("@booksid", booksid.ToString());
            // This query has no BooksStatusFlag filter, so an entry already soft-deleted can still
            // be read by its id. It also returns BooksId, Exp_ExpenditureId and UserId, which are
            // the keys that Update takes as arguments.
            dalHelp.Fill("select ExpenditureName,ExpenditureType,ExpenditureDate,RealName,ExpenditureMoney,Remark,BooksId,Exp_ExpenditureId,UserId from beuView where BooksId=@booksid", booksDataSet, new string[1] { "beuView" }, sqlparam);
            return booksDataSet;
        }
        /// <summary>
        /// 账目删除
        /// </summary>
        /// <param name="booksidList">账目编号</param>
        /// <returns>受影响的行数</returns>
        public int Delete(IList booksidList)
        {
            DalHelp dalHelp = new DalHelp();
            // The delete runs with DalHelp's transaction option turned on.
            dalHelp.EnableTransaction = true;
            string sqlParam = "@bookId";

            string sqlstr = "update BooksInfo set BooksStatusFlag=1  where BooksId in(";
            string valuestr = "";
            // If the list is empty, -1 is added to the caller's own list. This keeps the generated
            // IN clause from being empty.
            if (booksidList.Count == 0)
            {
                booksidList.Add(-1);
            }
            // Builds one numbered placeholder per id. For example, three ids give
            // "@bookId1,@bookId2,@bookId3," and the trailing comma is cut off next.
            for (int j = 1; j <= booksidList.Count; j++)
            {

                valuestr = valuestr + sqlParam + j.ToString() + ",";
            }
            valuestr = valuestr.Substring(0, valuestr.Length - 1);
            sqlstr = sqlstr + valuestr + ")";
            Dictionary<string, string> paramMap = new Dictionary<string, string>();
            // Placeholder j is bound to list element j-1, because the placeholders count from 1
            // and IList indexes from 0. Each element is turned into its string form with ToString.
            for (int j = 1; j <= booksidList.Count; j++)
            {
                paramMap.Add(sqlParam + j.ToString(), booksidList[j - 1].ToString());
            }
            // Returns what ExecuteNonQuery gives back, which the summary describes as the number
            // of affected rows.
            return dalHelp.ExecuteNonQuery(sqlstr, paramMap);
        }
        /// <summary>
        /// 账目修改
        /// </summary>
        /// <param name="bookId">账目编号</param>
        /// <param name="userId">用户编号</param>
        /// <param name="expId">支出种类编号</param>
        /// <param name="expDate">账目日期</param>
        /// <param name="expSum">支出金额</param>
        /// <param name="remark">备注</param>
        /// <returns>{1，修改成功}</returns>
        public int Update(int bookId, int userId, int expId, DateTime expDate, double expSum, string remark)
        {
            // reCode is never changed, so the method returns 1 no matter what ExecuteNonQuery
            // reports.
            int reCode = 1;
            DalHelp dalHelp = new DalHelp();
            dalHelp.EnableTransaction = true;//使用事物
            Dictionary<string, string> sqlsParam = new Dictionary<string, string>();
            sqlsParam.Add("@booksId", bookId.ToString());
            sqlsParam.Add("@userId", userId.ToString());
            sqlsParam.Add("@expId", expId.ToString());
            sqlsParam.Add("@expDate", expDate.ToString());
            sqlsParam.Add("@expSum", expSum.ToString());
            // If remark is null, the call to ToString throws before any SQL runs.
            sqlsParam.Add("@remark", remark.ToString());
            // userId is written to the Use_UserId column and expId to Exp_ExpenditureId. Only the
            // row whose BooksId equals bookId is changed.
            dalHelp.ExecuteNonQuery("update BooksInfo set Use_UserId=@userId,Exp_ExpenditureId=@expId,ExpenditureDate=@expDate,ExpenditureMoney=@expSum,Remark=@remark where BooksId=@booksId", sqlsParam);
            return reCode;
        }
        /// <summary>
        /// 账目添加
        /// </summary>
        /// <param name="userId">用户编号</param>
        /// <param name="expId">支出种类编号</param>
        /// <param name="expDate">支出日期</param>
        /// <param name="expSum">支出金额</param>
        /// <param name="remark">备注</param>
        /// <returns>添加结束状态码（1，成功添加；）</returns>
        public int Add(int userId, int expId, DateTime expDate, double expSum, string remark)
        {
            // As in Update, the status code is fixed at 1 and is not taken from the insert result.
            int reCode = 1;
            DalHelp dalHelp = new DalHelp();
            dalHelp.EnableTransaction = true;//使用事物
            Dictionary<string, string> sqlsParam = new Dictionary<string, string>();
            sqlsParam.Add("@userId", userId.ToString());
            sqlsParam.Add("@expId", expId.ToString());
            sqlsParam.Add("@expDate", expDate.ToString());
            sqlsParam.Add("@expSum", expSum.ToString());
            sqlsParam.Add("@remark", remark.ToString());
            // The insert does not set BooksId or BooksStatusFlag. This class only reads entries
            // with flag 0 and only ever sets the flag to 1.
            dalHelp.ExecuteNonQuery("insert into BooksInfo(Exp_ExpenditureId,Use_UserId,ExpenditureDate,ExpenditureMoney,Remark) values(@expId,@userId,@expDate,@expSum,@remark)", sqlsParam);
            return reCode;
        }
    }
}
