/*
 * Tests expense entries of family BooksFamily: one test walks a single entry through add, count,
 * list, read, update and delete, the other checks date-range counting and paging. Each entry is
 * made through TestRows.AddEntry, which returns its BooksId, and carries a unique remark from
 * NewName, so Select on the "beuView" table finds exactly that row among others. Counts are
 * compared with a count taken first, so the tests hold whatever rows the family already has. The
 * member and category every entry needs are created once for the fixture.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using FFMS.BLL.BooksManager;
using NUnit.Framework;

namespace FFMS.Test
{
    //测试账本管理: expense entries, through BooksManager as a page uses it
    [TestFixture]
    public class BooksManagerTest
    {
        private const int Family = TestRows.BooksFamily;
        /// <summary>
        /// Set once in OneTimeSetUp and shared by both tests.
        /// </summary>
        private int userId, expId;

        [OneTimeSetUp]
        public void AddMemberAndCategory()
        {
            // Permission Id 1; a parent Id of 0 makes the category a root.
            userId = TestRows.AddMember(Family, 1, TestRows.NewName());
            expId = TestRows.AddCategory(Family, TestRows.NewName(), 0);
        }

        [Test]
        public void ExpenseEntries()
        {
            BooksManager manager = new BooksManager();
            int count = manager.GetAllBooksCount(Family);
            string remark = TestRows.NewName();
            int bookId = TestRows.AddEntry(Family, userId, expId, new DateTime(2030, 6, 1), 12.5, remark);

            Assert.AreEqual(count + 1, manager.GetAllBooksCount(Family));
            // The remark is unique, so exactly one listed row matches.
            Assert.AreEqual(1, manager.GetAllBooksInfo(Family).Tables["beuView"].Select("Remark = '" + remark + "'").Length);
            // Every column by position: money, remark, BooksId, category and member.
            IList fields = manager.GetBooksInfo(bookId);
            // Skip(4) drops the first four fields; the money comes back as text with two decimals,
            // so 12.5 reads "12.50".
            CollectionAssert.AreEqual(new[] { "12.50", remark, bookId.ToString(), expId.ToString(), userId.ToString() }, fields.Cast<string>().Skip(4));

            string changed = TestRows.NewName();
            // Update returns the rows it changed, one for this entry; the new sum 20 then reads
            // "20.00".
            Assert.AreEqual(1, manager.Update(bookId, userId, expId, new DateTime(2030, 6, 2), 20, changed));
            CollectionAssert.AreEqual(new[] { "20.00", changed }, manager.GetBooksInfo(bookId).Cast<string>().Skip(4).Take(2));

            // Delete takes a list of BooksIds and returns one for the single Id given.
            Assert.AreEqual(1, manager.Delete(new ArrayList { bookId }));
            Assert.AreEqual(count, manager.GetAllBooksCount(Family));
            Assert.AreEqual(0, manager.GetAllBooksInfo(Family).Tables["beuView"].Select("Remark = '" + changed + "'").Length);
        }

        [Test]
        public void DateRangeLeavesOutOtherAndDeletedEntriesAndPages()
        {
            BooksManager manager = new BooksManager();
            int january = TestRows.AddEntry(Family, userId, expId, new DateTime(2031, 1, 10), 1, TestRows.NewName());
            int february = TestRows.AddEntry(Family, userId, expId, new DateTime(2031, 2, 10), 2, TestRows.NewName());
            int march = TestRows.AddEntry(Family, userId, expId, new DateTime(2031, 3, 10), 3, TestRows.NewName());
            TestRows.AddEntry(Family, userId, expId, new DateTime(2031, 5, 10), 5, TestRows.NewName());
            // This February 20 entry lies inside the range but is deleted, and the May entry lies
            // after the end, so only January, February and March count: 3.
            manager.Delete(new ArrayList { TestRows.AddEntry(Family, userId, expId, new DateTime(2031, 2, 20), 4, TestRows.NewName()) });
            DateTime from = new DateTime(2031, 1, 1), to = new DateTime(2031, 3, 31);

            Assert.AreEqual(3, manager.GetAllBooksCount(Family, from, to));
            // Newest first, two to a page.
            CollectionAssert.AreEqual(new[] { march, february }, BooksIds(manager.GetAllBooksInfo(Family, 1, 2, from, to)));
            // Page 2 of size 2 holds just the third entry, and newest-first order puts January
            // there.
            CollectionAssert.AreEqual(new[] { january }, BooksIds(manager.GetAllBooksInfo(Family, 2, 2, from, to)));
        }

        private static int[] BooksIds(DataSet dataSet)
        {
            // BooksId is read as an int, matching the Ids AddEntry returned.
            return dataSet.Tables["beuView"].Rows.Cast<DataRow>().Select(dr => (int)dr["BooksId"]).ToArray();
        }
    }
}
