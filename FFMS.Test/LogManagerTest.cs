/*
 * Checks both outputs of LogManager: InsertInfo writes a line to the file of App.config's
 * appender, and InsertLogInfor adds a row to the LogInfo table. A unique message from NewName lets
 * each check find its own entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FFMS.BLL.LogManager;
using FFMS.Common;
using NUnit.Framework;

namespace FFMS.Test
{
    //测试日志: the log file of App.config's appender and the LogInfo table
    [TestFixture]
    public class LogManagerTest
    {
        [Test]
        public void Logging()
        {
            LogManager manager = new LogManager();
            manager.Start();
            string message = TestRows.NewName();

            manager.InsertInfo(message);
            string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "FFMS.log");
            // FileShare.ReadWrite lets the test read the file while the logger may still hold it
            // open for writing.
            using (StreamReader reader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                StringAssert.Contains("INFO  FFMS.DAL.Log.Log - " + message, reader.ReadToEnd());
            }

            manager.InsertLogInfor("localhost", 1, message);
            Dictionary<string, string> param = new Dictionary<string, string> { { "@message", message } };
            // Exactly one LogInfo row carries this message.
            Assert.AreEqual(1, Convert.ToInt32(new DalHelp().ExecuteScalar("select count(*) from LogInfo where OperationMessage=@message", param)));
        }
    }
}
