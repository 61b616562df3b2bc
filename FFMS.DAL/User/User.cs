/*
 * Manages the family members stored in UserInfo: listing, paging and counting them, login checks,
 * and adding, editing and soft-deleting members. Account names are lowercased before every
 * isExist, Login, Add and lock-check query, and account lookups go through isExist(string). Login
 * combines isExist and isLock into a single numeric status. Add and Update use isExist to reject
 * duplicate account names. Delete sets UserStatusFlag to 1, and the list and count queries only
 * include members with flag 0.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using FFMS.IDAL.User;
using System.Data;
using System.Data.SqlClient;
using FFMS.Common;
namespace FFMS.DAL.User
{
    public class User : IUser
    {
        /// <summary>
        /// 得到该家庭所有成员信息
        /// </summary>
        /// <param name="famillyId">家庭Id</param>
        /// <returns>数据集</returns>
        public DataSet GetAllFamillyMemberInfo(int famillyId)
        {
            DataSet memberDataSet = new DataSet("FamillyMember");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@famillyId", famillyId.ToString());
            // Only members with UserStatusFlag=0 are returned, so members removed by Delete are
            // left out.
            dalHelp.Fill("select * from UserInfo where Fam_Familyid=@famillyId and UserStatusFlag=0", memberDataSet, new string[1] { "UserInfo" }, sqlParam);
            return memberDataSet;
        }
        /// <summary>
        /// 得到该家庭成员信息----带分页
        /// 备注：分页公式：pageSize*pageIndex 

        /// </summary>
        /// <param name="famillyId">家庭Id</param>
        /// <param name="pageIndex">页数</param>
        /// <param name="pageSize">每页显示量</param>
        /// <returns>该家庭成员数据集</returns>
        public DataSet GetAllFamillyMemberInfo(int famillyId, int pageIndex, int pageSize)
        {
            DataSet memberDataSet = new DataSet("FamillyMember");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@pageSize", pageSize.ToString());
            sqlParam.Add("@famillyId", famillyId.ToString());
            sqlParam.Add("@pageIndex", pageIndex.ToString());
            // Members are numbered by CreateDate, so pages list the oldest members first. For
            // example, pageIndex 2 and pageSize 5 give positions 6 to 10.
            string sqlStr = "select * from  ( select ROW_NUMBER() over (order by CreateDate) AS RowNumber,* FROM UserInfo where Fam_Familyid=@famillyId and UserStatusFlag=0) A WHERE RowNumber between cast((@pageIndex-1) as int)* cast(@pagesize as int)+1 AND cast(@pageIndex as int)*cast(@pagesize as int) and Fam_Familyid=@famillyId and UserStatusFlag=0";
            dalHelp.Fill(sqlStr, memberDataSet, new string[1] { "UserInfo" }, sqlParam);
            return memberDataSet;
        }
        /// <summary>
        /// 得到该家庭成员的个数
        /// </summary>
        /// <returns></returns>
        public int GetAllFamillyCount(int famillyId)
        {
            int count = 0;
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@famillyId", famillyId.ToString());
            // This counts the same rows the paged query pages through, so it can be used to work
            // out the number of pages.
            count = Convert.ToInt32(dalHelp.ExecuteScalar("select count(*) from UserInfo where Fam_Familyid=@famillyId and UserStatusFlag=0", sqlParam));
            return count;
        }
        /// <summary>
        /// 得到成员信息
        /// </summary>
        /// <param name="famillyId">家庭Id</param>
        /// <param name="userId">用户Id</param>
        /// <returns>该成员信息</returns>
        public DataSet GetFamillyMemberInfo(int famillyId, int userId)
        {
            DataSet memberDataSet = new DataSet("FamillyMember");
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@famillyId", famillyId.ToString());
            sqlParam.Add("@userId", userId.ToString());
            // This query has no UserStatusFlag filter, so a soft-deleted member can still be found
            // here. Update depends on this lookup.
            dalHelp.Fill("select * from UserInfo where Fam_Familyid=@famillyId and UserId=@userId", memberDataSet, new string[1] { "UserInfo" }, sqlParam);
            return memberDataSet;
        }
        /// <summary>
        /// 通过用户名密码登陆
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="userPwd">用户密码</param>
        /// <returns></returns>
        public int Login(string userName, string userPwd)
        {
            // Return codes: -1 means the name is unknown; -2 means no user with this name belongs
            // to a family with FamilyStatusFlag=0; 0 means the password does not match an active
            // user; 2 means the user is locked; 1 means login succeeded.
            int reCode = 0;
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            // Only the account name is lowercased. The password is compared exactly as given.
            sqlParam.Add("@userName", userName.ToLower());

            if (!isExist(userName))//如果用户名不存在
            {
                reCode = -1;
                return reCode;
            }
            // The account is joined to its family row and counted only while the family's
            // FamilyStatusFlag is 0.
            int count = Convert.ToInt32(dalHelp.ExecuteScalar("select count(*) from UserInfo as u inner join FamilyInfo as f on u.Fam_FamilyId=f.FamilyId where u.Acount=@userName and f.FamilyStatusFlag=0", sqlParam));
            if (count == 0)//该用户所在家庭账号失效
            {
                reCode = -2;
                return reCode;
            }
            // The password parameter is added only after the earlier checks pass, so the first
            // query runs without it.
            sqlParam.Add("@userPwd", userPwd.ToString());
            // Only users with UserStatusFlag=0 can match, so a soft-deleted member with the
            // correct password gets 0.
            count = Convert.ToInt32(dalHelp.ExecuteScalar("select count(*) from UserInfo where Acount=@userName and PassWord=@userPwd and UserStatusFlag=0", sqlParam));
            if (count > 0)
            {
                // isLock runs only after the name and password matched, so the user row it reads
                // exists.
                if (isLock(userName))//如果该用户已锁定
                {
                    reCode = 2;
                }
                else//如果该用户未锁定
                {
                    reCode = 1;
                }
            }
            return reCode;
        }
        /// <summary>
        /// 通过用户名取得用户的家庭Id和权限代码
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns>IList,用户的家庭Id和权限代码</returns>
        public IList GetFamilyIdAndPermissionCode(string userName)
        {
            IList reIlist = new ArrayList();
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@userName", userName.ToLower());
            // The comma join links each user to their PermissionInfo row through Per_PermissionId.
            SqlDataReader sdr = dalHelp.ExecuteReader("select u.Fam_FamilyId,p.PermissionCode,u.UserId from UserInfo as u,PermissionInfo as p where u.Acount=@userName and u.Per_PermissionId=p.PermissionId", sqlParam);
            // Each row adds three strings in this order: family id, permission code, user id. If
            // there is no match, the list is empty. If there are several rows, more triples are
            // appended in sequence.
            while (sdr.Read())
            {
                reIlist.Add(sdr["Fam_FamilyId"].ToString());
                reIlist.Add(sdr["PermissionCode"].ToString());
                reIlist.Add(sdr["UserId"].ToString());
            }
            // The reader is closed after the loop, before the list is returned.
            sdr.Close();
            return reIlist;
        }
        /// <summary>
        /// 通过用户Id判断用户是否存在
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <returns>真，存在；假，不存在</returns>
        public bool isExist(int userId)
        {
            bool flag = false;
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@userId", userId.ToString());
            int result = Convert.ToInt32(dalHelp.ExecuteScalar("select count(*) from UserInfo where userId=@userId", sqlParam));
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 通过用户名判断用户是否存在
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns>真，存在；假，不存在</returns>
        public bool isExist(string userName)
        {
            bool flag = false;
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@userName", userName.ToLower());
            int result = Convert.ToInt32(dalHelp.ExecuteScalar("select count(*) from UserInfo where Acount=@userName", sqlParam));
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 通过用户名判断该用户是否被锁定
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns>真，该用户被锁定；假，用户未被锁定</returns>
        public bool isLock(string userName)
        {
            bool flag = false;
            DalHelp dalHelp = new DalHelp();
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@userName", userName.ToLower());
            // Convert.ToString turns a null scalar into an empty string instead of throwing.
            string permissionCode = Convert.ToString(dalHelp.ExecuteScalar("select p.PermissionCode from UserInfo as u,PermissionInfo as p where u.Acount=@userName and u.Per_PermissionId=p.PermissionId", sqlParam));
            char[] code = permissionCode.ToCharArray();
            // A user counts as locked only when the first character of their permission code is
            // '1'.
            if (code[0].Equals('1'))//如果该用户被锁定
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="realName">真实姓名</param>
        /// <param name="famillyId">用户的家庭Id</param>
        /// <param name="permissionId">用户的权限Id</param>
        /// <param name="acount">用户名</param>
        /// <param name="passWord">用户密码</param>
        /// <returns>添加结束状态码：1，圆满成功；2，账号重复</returns>
        public int Add(string realName, int famillyId, int permissionId, string acount, string passWord)
        {
            int reCode = 1;//成功
            DalHelp dalHelp = new DalHelp();

            dalHelp.EnableTransaction = true;
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@realName", realName);
            sqlParam.Add("@famillyId", famillyId.ToString());
            sqlParam.Add("@permissionId", permissionId.ToString());
            // The account is stored in lowercase, so it matches the lowercased lookups in isExist
            // and Login.
            sqlParam.Add("@acount", acount.ToLower());
            sqlParam.Add("@passWord", passWord);

            // isExist lowercases the name itself, so for example "Tom" and "tom" count as the same
            // account. A duplicate returns 2 and the insert is skipped.
            if (isExist(acount))
            {
                reCode = 2;//用户名存在
            }
            if (reCode.Equals(1))
            {
                dalHelp.ExecuteNonQuery("insert into UserInfo(RealName,Fam_FamilyId,Per_PermissionId,Acount,passWord) values(@realName,@famillyId,@permissionId,@acount,@passWord)", sqlParam);
            }

            return reCode;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="userIdList">Id集合</param>
        /// <returns>受影响的行数</returns>
        public int Delete(IList userIdList)
        {
            DalHelp dalHelp = new DalHelp();
            dalHelp.EnableTransaction = true;
            string sqlParam = "@userId";
            string sqlStr = "update UserInfo set UserStatusFlag=1  where UserId in(";
            string valueStr = "";
            // If the list is empty, -1 is added to the caller's list so the IN clause has at least
            // one placeholder.
            if (userIdList.Count == 0)
            {
                userIdList.Add(-1);
            }
            // Builds "@userId1,...,@userIdN", and the next step trims the last comma. Placeholder
            // j is bound to list element j-1.
            for (int j = 1; j <= userIdList.Count; j++)
            {
                valueStr += sqlParam + j.ToString() + ",";
            }
            valueStr = valueStr.Substring(0, valueStr.Length - 1);
            sqlStr = sqlStr + valueStr + ")";

            Dictionary<string, string> paramMap = new Dictionary<string, string>();
            for (int j = 1; j <= userIdList.Count; j++)
            {
                paramMap.Add(sqlParam + j.ToString(), userIdList[j - 1].ToString());
            }
            // Sets UserStatusFlag=1 for every listed id, which removes those members from the
            // list, count and login queries. It returns what ExecuteNonQuery reports.
            int result = dalHelp.ExecuteNonQuery(sqlStr, paramMap);
            return result;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="UserId">用户Id</param>
        /// <param name="fam_FamilyId">用户的家庭Id</param>
        /// <param name="RealName">真实姓名</param>
        /// <param name="Acount">用户名</param>
        /// <param name="PassWord">用户密码</param>
        /// <returns>修改后的状态码</returns>
        public int Update(int UserId, int fam_FamilyId, string RealName, string Acount, string PassWord)
        {
            int reCode = 1;
            DalHelp dalHelp = new DalHelp();

            dalHelp.EnableTransaction = true;
            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam.Add("@UserId", UserId.ToString());
            sqlParam.Add("@RealName", RealName.ToString());
            sqlParam.Add("@Acount", Acount.ToString());
            sqlParam.Add("@PassWord", PassWord.ToString());

            // fam_FamilyId is used only in this lookup and is not written by the update. If no row
            // matches, existAcount stays empty.
            DataSet userDataSet = GetFamillyMemberInfo(fam_FamilyId, UserId);
            int result = userDataSet.Tables[0].Rows.Count;
            string existAcount = "";
            if (result > 0)
            {
                existAcount = userDataSet.Tables[0].Rows[0]["Acount"].ToString();
            }
            // An unchanged name skips the duplicate check, so a member can keep their own name.
            // The comparison with the stored value is case-sensitive, while isExist lowercases. If
            // the lookup found no row, any name that already exists returns 2.
            if (!Acount.Equals(existAcount) && isExist(Acount))
            {
                reCode = 2;  //用户名存在
            }
            else
            {
                // The name is written as given, not lowercased as Add does. RealName, Acount and
                // PassWord are all overwritten in one statement.
                dalHelp.ExecuteNonQuery("update UserInfo set RealName=@RealName,Acount=@Acount,PassWord=@PassWord where UserId=@UserId", sqlParam);
            }
            return reCode;
        }
    }
}
