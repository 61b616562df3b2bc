/*
 * Tests both ReportManager overloads on family ReportFamily. Each test makes its own root category
 * under a unique name, adds entries through TestRows and finds the category's row by "expName" in
 * the "beuView" table. The date-range report lists entries one by one with their money; the year
 * report gives one row per category with a column per month, "january" to "december", and their
 * sum in "entire", all as decimals.
 */
using System;
using System.Collections;
using System.Data;
using FFMS.BLL.BooksManager;
using FFMS.BLL.ReportManager;
using NUnit.Framework;

namespace FFMS.Test
{
    //测试报表: the date-range and year reports, through ReportManager as a page uses it
    [TestFixture]
    public class ReportManagerTest
    {
        private const int Family = TestRows.ReportFamily;
        private int userId;

        [OneTimeSetUp]
        public void AddMember()
        {
            userId = TestRows.AddMember(Family, 1, TestRows.NewName());
        }

        [Test]
        public void Reports()
        {
            string name = TestRows.NewName();
            int expId = TestRows.AddCategory(Family, name, 0);
            TestRows.AddEntry(Family, userId, expId, new DateTime(2032, 4, 5), 8.25, TestRows.NewName());
            // The April entry lies inside the range below and the May one outside, so the range
            // shows one row of 8.25 while the year totals 8.25 + 1 = 9.25.
            TestRows.AddEntry(Family, userId, expId, new DateTime(2032, 5, 5), 1, TestRows.NewName());

            DataTable range = new ReportManager().GetAllBooksInfo(Family, new DateTime(2032, 4, 1), new DateTime(2032, 4, 30)).Tables["beuView"];
            DataRow[] rows = range.Select("expName = '" + name + "'");
            Assert.AreEqual(1, rows.Length);
            Assert.AreEqual(8.25m, rows[0]["ExpenditureMoney"]);

            DataTable year = new ReportManager().GetAllBooksInfo(Family, "2032").Tables["beuView"];
            Assert.AreEqual(9.25m, year.Select("expName = '" + name + "'")[0]["entire"]);
        }

        [Test]
        public void YearReportSumsEachMonth()
        {
            string name = TestRows.NewName();
            int expId = TestRows.AddCategory(Family, name, 0);
            TestRows.AddEntry(Family, userId, expId, new DateTime(2033, 1, 3), 10.5, TestRows.NewName());
            TestRows.AddEntry(Family, userId, expId, new DateTime(2033, 1, 20), 2, TestRows.NewName());
            TestRows.AddEntry(Family, userId, expId, new DateTime(2033, 3, 9), 30, TestRows.NewName());
            // The deleted March entry of 7 is left out, so March sums to 30 and the year to 10.5 +
            // 2 + 30 = 42.5.
            new BooksManager().Delete(new ArrayList { TestRows.AddEntry(Family, userId, expId, new DateTime(2033, 3, 10), 7, TestRows.NewName()) });

            DataRow row = new ReportManager().GetAllBooksInfo(Family, "2033").Tables["beuView"].Select("expName = '" + name + "'")[0];
            // Both January entries add up: 10.5 + 2 = 12.5.
            Assert.AreEqual(12.5m, row["january"]);
            // A month with no entries reads 0, not DBNull.
            Assert.AreEqual(0m, row["february"]);
            Assert.AreEqual(30m, row["march"]);
            Assert.AreEqual(0m, row["december"]);
            Assert.AreEqual(42.5m, row["entire"]);
        }
    }
}
