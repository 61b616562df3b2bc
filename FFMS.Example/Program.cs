/*
 * Signs in with a command-line account through UserManager, then prints the family's members,
 * expense categories, expense entries and year report. The login result decides the path: any code
 * other than 1 prints a reason and returns exit code 1 before anything else is queried. After
 * sign-in, the family Id from GetFamilyIdAndPermissionCode scopes every later query, and the user
 * Id from the same list is what the LogInfo operation log records. Print writes each table of a
 * returned DataSet as a tab-separated header followed by one line per row.
 */
using System;
using System.Collections;
using System.Data;
using FFMS.BLL.BooksManager;
using FFMS.BLL.ExpenditureManager;
using FFMS.BLL.LogManager;
using FFMS.BLL.ReportManager;
using FFMS.BLL.UserManager;

namespace FFMS.Example
{
    /// <summary>
    /// 示例程序: does what a page does. Signs in with the account name and password given on the
    /// command line, then prints the family's members, expense categories, expense entries and the
    /// report of the given year.
    /// Usage: mono FFMS.Example.exe account password year
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            UserManager userManager = new UserManager();
            LogManager logManager = new LogManager();
            // ILog documents Start as the call that turns logging on at program start, so it comes
            // before any Insert call below.
            logManager.Start();

            // args[0] and args[1] are the account and password; args[2] is the report year read
            // further down.
            int login = userManager.Login(args[0], args[1]);
            Console.WriteLine("Login: " + login);
            if (login != 1)
            {
                // Codes other than 1: -1 means no such account, -2 a disabled family, 2 a locked
                // account; any other value is reported as a wrong password.
                switch (login)
                {
                    case -1: Console.WriteLine("No such account."); break;
                    case -2: Console.WriteLine("The account's family is disabled."); break;
                    case 2: Console.WriteLine("The account is locked."); break;
                    default: Console.WriteLine("Wrong password."); break;
                }
                return 1;
            }

            // The list holds the family Id at index 0, the permission code at 1 and the user Id at
            // 2; the elements are objects, so they are parsed through ToString.
            IList user = userManager.GetFamilyIdAndPermissionCode(args[0]);
            int familyId = int.Parse(user[0].ToString());
            Console.WriteLine("Family: " + familyId + ", permission code: " + user[1]);
            logManager.InsertLogInfor("localhost", int.Parse(user[2].ToString()), "login");
            logManager.InsertInfo(args[0] + " signed in");

            ExpenditureManager expenditureManager = new ExpenditureManager();
            Print("Members", userManager.GetAllFamillyMemberInfo(familyId));
            // The page size is the category count, so page 1 holds every category; with 7
            // categories this asks for page 1 of size 7.
            Print("Expense categories", expenditureManager.GetAllExpenditureInfo(familyId, 1, expenditureManager.GetAllExpenditureCount(familyId)));
            Print("Expense entries", new BooksManager().GetAllBooksInfo(familyId));
            // The year goes in as a string, so "2032" picks the year overload that sums each
            // category per month.
            Print("Report " + args[2], new ReportManager().GetAllBooksInfo(familyId, args[2]));
            return 0;
        }

        /// <summary>
        /// 打印数据集的每个表
        /// </summary>
        private static void Print(string title, DataSet dataSet)
        {
            Console.WriteLine();
            Console.WriteLine(title + ":");
            foreach (DataTable dt in dataSet.Tables)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    Console.Write(dc.ColumnName + "\t");
                }
                Console.WriteLine();
                foreach (DataRow dr in dt.Rows)
                {
                    // string.Join calls ToString on each field, so a DBNull field prints as an
                    // empty column.
                    Console.WriteLine(string.Join("\t", dr.ItemArray));
                }
            }
        }
    }
}
