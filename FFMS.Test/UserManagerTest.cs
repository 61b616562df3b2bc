/*
 * Checks UserManager, the class behind sign-in and the family member pages, against members that
 * each test adds to one fixed family, with fresh account names from TestRows.NewName. Counts are
 * read before and after a change, so each test compares against itself and not against a fixed
 * total. Login's result codes, the family id and permission lookup, paging, update, delete and
 * account clashes are each checked on rows the test has just made.
 */
using System.Collections;
using System.Data;
using FFMS.BLL.UserManager;
using NUnit.Framework;

namespace FFMS.Test
{
    //测试用户管理: sign-in and family members, through UserManager as a page uses it
    [TestFixture]
    public class UserManagerTest
    {
        /// <summary>
        /// Every test adds its members here and leaves them in place. Only a change in the count is
        /// asserted, so rows left by other tests or earlier runs do not matter.
        /// </summary>
        private const int Family = TestRows.UserFamily;

        [Test]
        public void SignIn()
        {
            UserManager userManager = new UserManager();
            string acount = TestRows.NewName();
            // Login gives back the value passed as AddMember's second argument: 1 here, and 2 for
            // the locked member in LoginCodes.
            int userId = TestRows.AddMember(Family, 1, acount);

            Assert.AreEqual(1, userManager.Login(acount, "secret"));
            // The lookup gives three strings in this order: the family id, the permission code and
            // the user's own id.
            CollectionAssert.AreEqual(new[] { Family.ToString(), "0111111111", userId.ToString() }, userManager.GetFamilyIdAndPermissionCode(acount));
            // Each lookup gives its connection back, so more lookups than the pool holds (100) still answer.
            for (int i = 0; i < 101; i++)
            {
                Assert.AreEqual(3, userManager.GetFamilyIdAndPermissionCode(acount).Count);
            }
        }

        [Test]
        public void LoginCodes()
        {
            UserManager userManager = new UserManager();
            string ordinary = TestRows.NewName(), locked = TestRows.NewName(), disabled = TestRows.NewName();
            TestRows.AddMember(Family, 1, ordinary);
            TestRows.AddMember(Family, 2, locked);
            TestRows.AddMember(TestRows.DisabledFamily, 1, disabled);

            Assert.AreEqual(-1, userManager.Login(TestRows.NewName(), "secret"), "no such account");
            Assert.AreEqual(-2, userManager.Login(disabled, "secret"), "family disabled");
            Assert.AreEqual(0, userManager.Login(ordinary, "wrong"), "wrong password");
            Assert.AreEqual(2, userManager.Login(locked, "secret"), "locked");
        }

        [Test]
        public void FamilyMembers()
        {
            UserManager userManager = new UserManager();
            // The count is read before the member is added, so the asserts below hold however many
            // members the family already has.
            int count = userManager.GetAllFamillyCount(Family);
            string acount = TestRows.NewName();
            int userId = TestRows.AddMember(Family, 1, acount);

            Assert.AreEqual(count + 1, userManager.GetAllFamillyCount(Family));
            Assert.AreEqual(1, userManager.GetAllFamillyMemberInfo(Family).Tables["UserInfo"].Select("UserId = " + userId).Length);
            // Pages follow CreateDate, so the newest member alone fills the last page of one.
            Assert.AreEqual(userId, userManager.GetAllFamillyMemberInfo(Family, count + 1, 1).Tables["UserInfo"].Rows[0]["UserId"]);
            // Fields by position, the last column (CreateDate) left out.
            CollectionAssert.AreEqual(new[] { userId.ToString(), Family.ToString(), "1", "Member " + acount, acount, "secret", "0" },
                userManager.GetFamillyMemberInfo(Family, userId));

            // Update gives 1 on success, and the new password works for Login at once.
            Assert.AreEqual(1, userManager.Update(userId, Family, "Renamed", acount, "changed"));
            Assert.AreEqual(1, userManager.Login(acount, "changed"));

            // Delete takes an ArrayList of user ids. With one id it gives 1, and the count falls
            // back to its earlier value.
            Assert.AreEqual(1, userManager.Delete(new ArrayList { userId }));
            Assert.AreEqual(count, userManager.GetAllFamillyCount(Family));
            Assert.AreEqual(0, userManager.GetAllFamillyMemberInfo(Family).Tables["UserInfo"].Select("UserId = " + userId).Length);
        }

        [Test]
        public void TakenAccountGivesTwo()
        {
            UserManager userManager = new UserManager();
            string first = TestRows.NewName(), second = TestRows.NewName();
            TestRows.AddMember(Family, 1, first);
            int secondId = TestRows.AddMember(Family, 1, second);
            // The count is read after both members exist, so the Add that fails below must leave
            // it unchanged.
            int count = userManager.GetAllFamillyCount(Family);

            // An account name that is already taken makes Add give 2 and adds no row.
            Assert.AreEqual(2, userManager.Add("Other", Family, 1, first, "secret"));
            Assert.AreEqual(count, userManager.GetAllFamillyCount(Family));
            // Moving one member onto another member's account gives 2 as well.
            Assert.AreEqual(2, userManager.Update(secondId, Family, "Other", first, "secret"));
            // Keeping one's own account is no clash.
            Assert.AreEqual(1, userManager.Update(secondId, Family, "Other", second, "secret"));
        }
    }
}
