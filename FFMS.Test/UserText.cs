/*
 * Runs the User lookup, count, login, existence, lock, add and delete methods through NUnit,
 * creating a new User per test, and prints the results to the console. DataSet results use the
 * same table, header and row loop as the expenditure tests. Several tests pack an expected success
 * and an expected failure into one line, and the label text states which outcome each call is
 * meant to show. Nothing is asserted, so only a thrown exception fails a test.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using FFMS.DAL.User;
using System.Data;
using FFMS.Entity.User;
using System.Collections;
namespace FFMS.Test
{
    //测试用户信息操作
    [TestFixture]
    public class UserText
    {
        [Test]
        public void GetAllFamillyMemberInfo()
        {
            User user = new User();

            DataSet ds = user.GetAllFamillyMemberInfo(1);//家庭编号
            foreach (DataTable dt in ds.Tables)
            {
                Console.WriteLine("数据表: " + dt.TableName);
                foreach (DataColumn dc in dt.Columns)
                {
                    Console.Write(dc.ColumnName + "    ");
                }
                foreach (DataRow dr in dt.Rows)
                {
                    Console.Write("\n");
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        Console.Write(dr[i].ToString() + "    ");
                    }
                }
            }

        }

        [Test]
        public void GetAllFamillyCount()
        {
            User UserINFO = new User();
            Console.WriteLine("\"1\"家庭成员个数:" + UserINFO.GetAllFamillyCount(1).ToString());
        }

        [Test]
        public void GetAllFamillyMemberInfo2()
        {
            User user = new User();
            // This passes two more integers, 1 and 3, than the first member query, so the two
            // printed row sets can be compared.
            DataSet ds = user.GetAllFamillyMemberInfo(1, 1, 3);
            foreach (DataTable dt in ds.Tables)
            {
                Console.WriteLine("数据表: " + dt.TableName);
                foreach (DataColumn dc in dt.Columns)
                {
                    Console.Write(dc.ColumnName + "    ");
                }
                foreach (DataRow dr in dt.Rows)
                {
                    Console.Write("\n");
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        Console.Write(dr[i].ToString() + "    ");
                    }
                }
            }

        }

        [Test]
        public void GetFamillyMemberInfo()
        {
            User user = new User();
            DataSet ds = user.GetFamillyMemberInfo(1, 1);
            foreach (DataTable dt in ds.Tables)
            {
                Console.WriteLine("数据表: " + dt.TableName);
                foreach (DataColumn dc in dt.Columns)
                {
                    Console.Write(dc.ColumnName + "    ");
                }
                foreach (DataRow dr in dt.Rows)
                {
                    Console.Write("\n");
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        Console.Write(dr[i].ToString() + "    ");
                    }
                }
            }
        }
        
        [Test]
        public void Login()
        {
            User user = new User();
            // The three Login calls run left to right inside one string: the right password, a
            // wrong password for the same name, then an account that the label calls locked.
            Console.WriteLine("成功登陆: " + user.Login("demouser", "123456") + " 失败登陆: " + user.Login("demouser", "123") + " 用户被锁定: " + user.Login("test2", "123456"));
        }

        [Test]
        public void isExist()
        {
            User user = new User();
            // The labels expect demouser to exist and test1 not to. demouser is also the name the
            // Add test below uses for its duplicate case.
            Console.WriteLine("demouser用户存在: " + user.isExist("demouser") + " test1用户不存在: " + user.isExist("test1"));
        }

        [Test]
        public void isLock()
        {
            User user = new User();
            // The labels expect demouser to be unlocked and test2 to be locked, which matches the
            // account the Login test expects to be refused.
            Console.WriteLine("demouser用户不被锁定: " + user.isLock("demouser") + " test2用户被锁定: " + user.isLock("test2"));
        }

        [Test]
        public void Add()
        {
            User user = new User();
            Console.Write("成功创建一个用户（各个条件都满足）:");
            // Every text argument is a fresh random digit string, so this call is labelled as the
            // case where all conditions are met.
            Console.WriteLine(user.Add(new Random().Next().ToString(), 1, 19, new Random().Next().ToString(), new Random().Next().ToString()));
            Console.Write("创建一个用户（用户名重名）");
            // Only the fourth argument changes, to "demouser", which the label calls a duplicate
            // name. The result shows how Add handles it, but it is printed, not checked.
            Console.WriteLine(user.Add(new Random().Next().ToString(), 1, 19, "demouser", new Random().Next().ToString()));
        }

        [Test]
        public void Delete()
        {
            User user = new User();
            IList userIDList = new ArrayList();
            // i runs from 35 to 49, so 15 IDs are passed. The printed figure is the count Delete
            // returns.
            for (int i = 35; i < 50; i++)
            {
                userIDList.Add(i);
            }
            Console.WriteLine("成功删除" + user.Delete(userIDList) + "行");
        }





    }
}
