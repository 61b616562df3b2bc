/*
 * Tests expense categories of family ExpenditureFamily through ExpenditureManager: the life cycle
 * of one category, how the paged list renders roots and children, and how children and roots are
 * queried apart. Categories come from TestRows.AddCategory under unique names and are found again
 * by ExpenditureId in the "ExpenditureInfo" table. GetExpenditureInfo returns fields as strings by
 * position: Id, family, name, type, parent Id and status flag.
 */
using System.Collections;
using System.Data;
using System.Linq;
using FFMS.BLL.ExpenditureManager;
using NUnit.Framework;

namespace FFMS.Test
{
    //测试费用类型管理: expense categories, through ExpenditureManager as a page uses it
    [TestFixture]
    public class ExpenditureManagerTest
    {
        private const int Family = TestRows.ExpenditureFamily;

        [Test]
        public void ExpenseCategories()
        {
            ExpenditureManager manager = new ExpenditureManager();
            int count = manager.GetAllExpenditureCount(Family);
            string name = TestRows.NewName();
            // Parent 0 asks for a root; AddCategory passes type 1, which shows up as the fourth
            // field.
            int id = TestRows.AddCategory(Family, name, 0);

            Assert.AreEqual(count + 1, manager.GetAllExpenditureCount(Family));
            Assert.IsTrue(manager.isExist(id));
            // A root is its own parent; fields by position, the last column (CreateDate) left out.
            CollectionAssert.AreEqual(new[] { id.ToString(), Family.ToString(), name, "1", id.ToString(), "0" }, manager.GetExpenditureInfo(id));

            // Type becomes 2 and the parent stays the category's own Id; status flag 0 as before.
            Assert.AreEqual(1, manager.Update(id, Family, "Renamed", 2, id, 0));
            CollectionAssert.AreEqual(new[] { id.ToString(), Family.ToString(), "Renamed", "2", id.ToString(), "0" }, manager.GetExpenditureInfo(id));

            Assert.AreEqual(1, manager.Delete(new ArrayList { id }));
            // After deletion isExist turns false, the count falls back and the unpaged list no
            // longer has the row.
            Assert.IsFalse(manager.isExist(id));
            Assert.AreEqual(count, manager.GetAllExpenditureCount(Family));
            Assert.AreEqual(0, manager.GetAllExpenditureInfo(Family).Tables["ExpenditureInfo"].Select("ExpenditureId = " + id).Length);
        }

        [Test]
        public void PagedListMarksRootsAndIndentsChildren()
        {
            ExpenditureManager manager = new ExpenditureManager();
            // Names are text; the list shows them as HTML, so their markup characters come encoded.
            string rootName = TestRows.NewName() + " & co", childName = TestRows.NewName();
            int root = TestRows.AddCategory(Family, rootName, 0);
            int child = TestRows.AddCategory(Family, childName + " <small>", root);
            // Eight non-breaking spaces, the indent the list puts before a child's expId and name.
            string indent = string.Concat(Enumerable.Repeat("&nbsp;", 8));

            // Page size equal to the count puts every category on page 1.
            DataTable dt = manager.GetAllExpenditureInfo(Family, 1, manager.GetAllExpenditureCount(Family)).Tables["ExpenditureInfo"];
            DataRow rootRow = dt.Select("ExpenditureId = " + root)[0], childRow = dt.Select("ExpenditureId = " + child)[0];
            // A root's expId reads "e" plus its Id, e.g. "e12"; a child with Id 15 under root 12
            // reads indent + "e12-15".
            Assert.AreEqual("e" + root, rootRow["expId"]);
            // "&" comes back as "&amp;", and below "<" and ">" as "&lt;" and "&gt;".
            Assert.AreEqual(rootName.Replace("&", "&amp;"), rootRow["ExpenditureName"]);
            Assert.AreEqual(indent + "e" + root + "-" + child, childRow["expId"]);
            Assert.AreEqual(indent + childName + " &lt;small&gt;", childRow["ExpenditureName"]);
        }

        [Test]
        public void ChildrenLeaveOutTheRoot()
        {
            ExpenditureManager manager = new ExpenditureManager();
            int root = TestRows.AddCategory(Family, TestRows.NewName(), 0);
            int child = TestRows.AddCategory(Family, TestRows.NewName(), root);

            // A root stores its own Id as parent, yet the children query returns only the child.
            DataTable children = manager.GetChildExpenditureInfo(Family, root).Tables["ExpenditureInfo"];
            CollectionAssert.AreEqual(new[] { child }, children.Rows.Cast<DataRow>().Select(dr => (int)dr["ExpenditureId"]));
            DataTable roots = manager.GetAllParentExpenditureInfo(Family).Tables["ExpenditureInfo"];
            Assert.AreEqual(1, roots.Select("ExpenditureId = " + root).Length);
            Assert.AreEqual(0, roots.Select("ExpenditureId = " + child).Length);
            // isParent holds for the root and not for the child.
            Assert.IsTrue(manager.isParent(root));
            Assert.IsFalse(manager.isParent(child));
        }
    }
}
