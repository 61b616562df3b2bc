using System;
using System.Data;
using FFMS.BLL.BooksManager;
using FFMS.BLL.ExpenditureManager;
using FFMS.BLL.UserManager;
using NUnit.Framework;

namespace FFMS.Test
{
    /// <summary>
    /// Creates the rows a test needs through the managers, as a page would, each under a name that
    /// no other row has. The families are the test data's (FFMS.Test/data/FFMS.Test.sql).
    /// </summary>
    internal static class TestRows
    {
        internal const int DisabledFamily = 2, UserFamily = 3, ExpenditureFamily = 4, BooksFamily = 5, ReportFamily = 6;

        internal static string NewName()
        {
            return "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <returns>the new member's UserId; its password is "secret"</returns>
        internal static int AddMember(int famillyId, int permissionId, string acount)
        {
            UserManager userManager = new UserManager();
            Assert.AreEqual(1, userManager.Add("Member " + acount, famillyId, permissionId, acount, "secret"));
            return int.Parse(userManager.GetFamilyIdAndPermissionCode(acount)[2].ToString());
        }

        /// <returns>the new category's ExpenditureId; parent 0 makes a root</returns>
        internal static int AddCategory(int famillyId, string name, int parentId)
        {
            ExpenditureManager expenditureManager = new ExpenditureManager();
            Assert.AreEqual(1, expenditureManager.Add(famillyId, name, 1, parentId));
            DataTable dt = expenditureManager.GetAllExpenditureInfo(famillyId).Tables["ExpenditureInfo"];
            return (int)dt.Select("ExpenditureName = '" + name + "'")[0]["ExpenditureId"];
        }

        /// <returns>the new entry's BooksId</returns>
        internal static int AddEntry(int famillyId, int userId, int expId, DateTime date, double sum, string remark)
        {
            BooksManager booksManager = new BooksManager();
            Assert.AreEqual(1, booksManager.Add(userId, expId, date, sum, remark));
            DataTable dt = booksManager.GetAllBooksInfo(famillyId, 1, booksManager.GetAllBooksCount(famillyId)).Tables["beuView"];
            return (int)dt.Select("Remark = '" + remark + "'")[0]["BooksId"];
        }
    }
}
