/*
 * Checks the isAccess return codes documented on IPermission: 1 for an allowed page, -1 for an
 * unknown page, 2 for a forbidden one, against pages numbered in the test data.
 */
using System;
using FFMS.BLL.PermissionManager;
using NUnit.Framework;

namespace FFMS.Test
{
    //测试页面权限: the pages are the test data's (Books.aspx 1, Report.aspx 2, Broken.aspx 20)
    [TestFixture]
    public class PermissionManagerTest
    {
        [Test]
        public void PageAccess()
        {
            Assert.AreEqual(1, new PermissionManager().isAccess("Books.aspx", "0111111111".ToCharArray()));
        }

        [Test]
        public void AccessCodes()
        {
            PermissionManager manager = new PermissionManager();
            Assert.AreEqual(-1, manager.isAccess("Missing.aspx", "0111".ToCharArray()));
            // In "0101" the character at index 2, Report.aspx's number, is '0', and the result is
            // 2.
            Assert.AreEqual(2, manager.isAccess("Report.aspx", "0101".ToCharArray()));
            // Broken.aspx's number 20 lies past the end of the four-character code, and the call
            // throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => manager.isAccess("Broken.aspx", "0111".ToCharArray()));
        }
    }
}
