/*
 * Reads and writes rows of the ExpenditureInfo table, which holds family expenditure categories,
 * and implements IExpenditure. Each method builds a fresh DalHelp and a name-to-string parameter
 * dictionary, so calls share no state and can run in any order. Categories form a tree: a root row
 * has ExpenditureParentId equal to its own ExpenditureId, and a child row stores its parent's id
 * there. Deletion is soft: Delete sets ExpenditureStatusFlag to 1, and every read except
 * GetExpenditureInfo keeps only rows whose flag is 0. Add, Delete and Update set the helper's
 * EnableTransaction before they execute.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using FFMS.Common;
using System.Data.SqlTypes;

namespace FFMS.DAL.Expenditure
{
    public class Expenditure :FFMS.IDAL.Expenditure.IExpenditure
    {

        #region Query
        #region GetAllExpenditureInfo
        /// <summary>
        /// 获得家庭所有的支出信息
        /// </summary>
        /// <param name="famillyId"></param>
        public DataSet GetAllExpenditureInfo(int famillyId)
        {
            DataSet ds = new DataSet("Expenditure");

            DalHelp dh = new DalHelp();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@famillyId", famillyId.ToString());

            // Returns both root and child categories of the family, leaving out rows that Delete
            // has flagged with 1.
            dh.Fill("select * from ExpenditureInfo where Fam_Familyid=@famillyId and ExpenditureStatusFlag=0", ds, new string[] { "ExpenditureInfo" }, param);

            return ds;
        }



        /// <summary>
        /// 获得家庭所有的支出信息
        /// </summary>
        /// <param name="famillyId"></param>
        public DataSet GetAllExpenditureInfo(int famillyId, int pageIndex, int pageSize)
        {
            DataSet ds = new DataSet("Expenditure");

            DalHelp dh = new DalHelp();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@pageSize", pageSize.ToString());
            param.Add("@famillyId", famillyId.ToString());
            param.Add("@pageIndex",pageIndex.ToString());

            // ROW_NUMBER numbers the family's active rows ordered by ExpenditureParentId and then
            // CreateDate, so a root and its children, which share that value, sit next to each
            // other. The outer filter keeps numbers (pageIndex-1)*pageSize+1 through
            // pageIndex*pageSize, so pageIndex is 1-based: pageIndex 3 with pageSize 10 gives rows
            // 21 to 30, and pageIndex 0 gives -9 to 0, which returns nothing.
            // GetAllExpenditureCount counts this same row set.
            string sqlstr = "select * from  ( select ROW_NUMBER() over (order by ExpenditureParentId,CreateDate asc) AS RowNumber,* FROM ExpenditureInfo where Fam_Familyid=@famillyId and ExpenditureStatusFlag=0 ) A WHERE RowNumber between cast((@pageIndex-1) as int)* cast(@pagesize as int)+1 AND cast(@pageIndex as int)*cast(@pagesize as int) and Fam_Familyid=@famillyId and ExpenditureStatusFlag=0";


            dh.Fill(sqlstr, ds, new string[] { "ExpenditureInfo" }, param);

            return ds;
        }




        /// <summary>
        /// 获得根级支出信息
        /// </summary>
        /// <param name="famillyId"></param>
        public DataSet GetAllParentExpenditureInfo(int famillyId)
        {
            DataSet ds = new DataSet("Expenditure");

            DalHelp dh = new DalHelp();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@famillyId", famillyId.ToString());
            // A root is a row that is its own parent (ExpenditureParentId = ExpenditureId), so
            // this returns only the top level of the family's active category tree.
            string sqlstr = "select * from ExpenditureInfo where Fam_Familyid=@famillyId and ExpenditureParentId=ExpenditureId and ExpenditureStatusFlag=0";

            dh.Fill(sqlstr, ds, new string[] { "ExpenditureInfo" }, param);


            return ds;
        }


        #endregion


        #region GetChildExpenditureInfo
        /// <summary>
        /// 获得子级支出信息
        /// </summary>
        /// <param name="famillyId"></param>
        /// <param name="expenditureParentId"></param>
        public DataSet GetChildExpenditureInfo(int famillyId, int expenditureParentId)
        {
            DataSet ds = new DataSet("Expenditure");

            DalHelp dh = new DalHelp();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@expenditureParentId", expenditureParentId.ToString());
            param.Add("@famillyId", famillyId.ToString());

            // A root also stores its own id as its parent, so without the ExpenditureParentId !=
            // ExpenditureId test the parent row would come back alongside its children.
            string sqlstr = "select * from ExpenditureInfo where Fam_Familyid=@famillyId and ExpenditureParentId=@expenditureParentId and ExpenditureParentId != ExpenditureId and ExpenditureStatusFlag=0";

            dh.Fill(sqlstr, ds, new string[] { "ExpenditureInfo" }, param);

            return ds;
        }
        #endregion



        #region GetAllExpenditureCount
        /// <summary>
        /// 获得支出类别数量
        /// </summary>
        /// <param name="famillyId"></param>
        public int GetAllExpenditureCount(int famillyId)
        {
            int totalCount = 0;

            DalHelp dh = new DalHelp();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@famillyId", famillyId.ToString());

            // Counts the same active rows that both GetAllExpenditureInfo overloads read, so it is
            // the total to use when working out the number of pages.
            totalCount = Convert.ToInt32(
                dh.ExecuteScalar("select count(*) from ExpenditureInfo where Fam_Familyid=@famillyId and ExpenditureStatusFlag=0", param)
                );

            return totalCount;
        }
        #endregion



        #region GetExpenditureInfo
        /// <summary>
        /// 通过ID获得支出信息
        /// </summary>
        /// <param name="expenditureId"></param>
        public DataSet GetExpenditureInfo(int expenditureId)
        {
            DataSet ds = new DataSet("Expenditure");

            DalHelp dh = new DalHelp();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@expenditureId", expenditureId.ToString());

            // Unlike the other reads, this has no ExpenditureStatusFlag filter, so a row already
            // soft-deleted by Delete is still returned.
            dh.Fill("select * from ExpenditureInfo where ExpenditureId=@expenditureId", ds, new string[] { "ExpenditureInfo" }, param);

            return ds;
        }

        #endregion


        #region isExist
        /// <summary>
        /// 判断支出类别是否存在
        /// </summary>
        /// <param name="expenditureId"></param>
        public bool isExist(int expenditureId)
        {
            bool flag = false;

            DalHelp dh = new DalHelp();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@expenditureId", expenditureId.ToString());

            // Only active rows are counted, so an id that is still in the table but was flagged 1
            // by Delete gives false.
            int num = Convert.ToInt32(
                dh.ExecuteScalar("select count(*) from ExpenditureInfo where ExpenditureId=@expenditureId and ExpenditureStatusFlag=0", param)
                );

            if (num > 0)
                flag = true;
            return flag;
        }
        #endregion



        #region isParent
        /// <summary>
        /// 此支出类别是否是父级支出类别
        /// </summary>
        /// <param name="expenditureId"></param>
        public bool isParent(int expenditureId)
        {
            bool flag = false;
            DalHelp dh = new DalHelp();

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@expenditureId", expenditureId.ToString());

            // True only for an active row that is its own parent, the same root test
            // GetAllParentExpenditureInfo uses; a child id, a deleted root or an unknown id gives
            // false.
            int num = Convert.ToInt32(
                dh.ExecuteScalar("select count(*) from ExpenditureInfo where  ExpenditureId=@expenditureId and ExpenditureId=expenditureParentId and ExpenditureStatusFlag=0", param)
                );

            if (num > 0)
                flag = true;
            return flag;
        }
        #endregion
        #endregion




        #region Add

        /// <summary>
        /// 增加支出类别
        /// </summary>
        public int Add(int fam_FamilyId,string expenditureName, int expenditureType,int expenditureParentId)
        {
            int result = 1;

            DalHelp dh = new DalHelp();

            dh.EnableTransaction = true;

            Dictionary<string, string> param = new Dictionary<string, string>();

            param.Add("@fam_FamilyId", fam_FamilyId.ToString());
            // Calling ToString on a null expenditureName throws a NullReferenceException before
            // any SQL runs.
            param.Add("@expenditureName", expenditureName.ToString());
            param.Add("@expenditureType", expenditureType.ToString());
            param.Add("@expenditureParentId", expenditureParentId.ToString());


            // ExpenditureId and ExpenditureStatusFlag are not in the column list, so their values
            // come from the table itself.
            string sqlstr = "insert into ExpenditureInfo(fam_FamilyId,expenditureName,expenditureType,expenditureParentId) values(@fam_FamilyId,@expenditureName,@expenditureType,@expenditureParentId)";

            dh.ExecuteNonQuery(sqlstr, param);


            return result;
        }
        #endregion



        #region Delete

        /// <summary>
        /// 删除支出类别
        /// </summary>
        /// <param name="expenditureIdList"></param>
        public int Delete(IList expenditureIdList)
        {
            DalHelp dh = new DalHelp();

            dh.EnableTransaction = true;

            string param_expenditureId = "@expenditureId";


            // Rows are marked with flag 1 instead of being removed, so the flag-0 reads stop
            // returning them. Children of a listed root are not changed unless their own ids are
            // also in the list.
            string sql_str = "update ExpenditureInfo set ExpenditureStatusFlag=1  where expenditureId in(";
            string condition = "";


            // With an empty list, condition would stay empty and Substring(0, -1) would throw.
            // Adding -1 gives the IN clause one parameter, so the update touches only a row whose
            // id is -1, if there is one. The -1 is added to the caller's own list object.
            if (expenditureIdList.Count == 0)
                expenditureIdList.Add(-1);

            // This builds @expenditureId1,@expenditureId2,...; numbering starts at 1 and must match
            // the loop that fills the values below.
            for (int i = 1; i <= expenditureIdList.Count; i++)
            {
                condition += param_expenditureId + i.ToString() + ",";
            }
            // Removes the trailing comma. For example, three ids give
            // "in(@expenditureId1,@expenditureId2,@expenditureId3)".
            condition = condition.Substring(0, condition.Length - 1);
            sql_str = sql_str + condition + ")";


            Dictionary<string, string> dicParam = new Dictionary<string, string>();

            for (int i = 1; i <= expenditureIdList.Count; i++)
            {
                // Each list item is bound by its ToString() value. Item i-1 maps to
                // @expenditureId{i}, so position decides the pairing.
                dicParam.Add(param_expenditureId + i.ToString(), expenditureIdList[i - 1].ToString());
            }
            // Returns whatever ExecuteNonQuery reports for the update.
            return dh.ExecuteNonQuery(sql_str, dicParam);
        }
        #endregion




        #region Update


        /// <summary>
        /// 修改支出类别
        /// </summary> 
        public int Update(int expenditureId, int fam_FamilyId, string expenditureName, int expenditureType, int expenditureParentId, int expenditureStatusFlag)
        {
            int result = 1;

            DalHelp dh = new DalHelp();

            dh.EnableTransaction = true;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("@expenditureId", expenditureId.ToString());
            param.Add("@fam_FamilyId", fam_FamilyId.ToString());
            // A null expenditureName throws here, as it does in Add.
            param.Add("@expenditureName", expenditureName.ToString());
            param.Add("@expenditureType", expenditureType.ToString());
            param.Add("@expenditureParentId", expenditureParentId.ToString());
            param.Add("@expenditureStatusFlag", expenditureStatusFlag.ToString());

            // Every column is overwritten, so callers must pass the current values of any fields
            // they do not mean to change. Passing 1 for expenditureStatusFlag soft-deletes the row
            // just as Delete does, and passing 0 makes it visible to the filtered reads again. The
            // WHERE clause matches on ExpenditureId alone, with no family check.
            string sqlstr = "update ExpenditureInfo set fam_FamilyId=@fam_FamilyId,expenditureName=@expenditureName,expenditureType=@expenditureType,expenditureParentId=@expenditureParentId,expenditureStatusFlag=@expenditureStatusFlag where ExpenditureId=@expenditureId";

            dh.ExecuteNonQuery(sqlstr, param);

            return result;
        }
        #endregion





    }
}
