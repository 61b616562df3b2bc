/*
 * Calls each query and change method of Expenditure through NUnit, with a new instance per test,
 * and prints the results to the console for a reader to inspect. Each DataSet result is printed by
 * the same nested loop, which writes the table name, then the column names, then one line per row.
 * No test asserts on a value, so a test fails only when a call throws.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using FFMS.DAL.User;
using FFMS.DAL.Expenditure;
using System.Data;
using System.Collections;

namespace FFMS.Test
{
     //测试花销信息操作
    [TestFixture]
    public class ExpenditureTest
    {
        [Test]
        public void GetAllExpenditureInfo()
        {
            Expenditure expenditure = new Expenditure();

            DataSet ds = expenditure.GetAllExpenditureInfo(1);//家庭编号
            // Each column name and cell is followed by four spaces. No newline ends the header, so
            // the "\n" written before each row both ends the header and separates rows. The last
            // row has no trailing newline, so the next table name is written straight after it.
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
                        // Indexing by position keeps the cells in header order. A database null
                        // arrives as DBNull, whose ToString is empty, so it prints as a blank
                        // cell.
                        Console.Write(dr[i].ToString() + "    ");
                    }
                }
            }
        }

        [Test]
        public void GetAllExpenditureCount()
        {
            Expenditure ExpenditureINFO = new Expenditure();
            Console.WriteLine("\"1\"家庭收支个数:" + ExpenditureINFO.GetAllExpenditureCount(1).ToString());
        }

        [Test]
        public void GetAllExpenditureInfo2()
        {
            Expenditure expenditure = new Expenditure();
            // This is the same call as the first test with two more integers, 1 and 3, so the two
            // dumps can be compared side by side.
            DataSet ds = expenditure.GetAllExpenditureInfo(1, 1, 3);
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
        public void GetExpenditureInfo()
        {
            Expenditure expenditure = new Expenditure();
            DataSet ds = expenditure.GetExpenditureInfo(1);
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
        public void GetAllParentExpenditureInfo()
        {
            Expenditure expenditure1 = new Expenditure();

            DataSet ds = expenditure1.GetAllParentExpenditureInfo(1);//家庭编号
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
        public void isParent()
        {
            Expenditure expenditure1 = new Expenditure();

            // Both calls run left to right within one string. The labels say item 1 is expected to
            // be a parent and item 2 not, but nothing checks this.
            Console.WriteLine("父项: " + expenditure1.isParent(1) + " 不是父项: " + expenditure1.isParent(2));
        }

        [Test]
        public void Add()
        {
            Expenditure expenditure = new Expenditure();
            Console.Write("成功创建一个收支项（各个条件都满足）:");
            // Random.Next returns a non-negative int, so the text argument is a digit string that
            // changes from run to run.
            Console.WriteLine(expenditure.Add(1, new Random().Next().ToString(), 1, 0));
        }

        [Test]
        public void Delete()
        {
            Expenditure expenditure = new Expenditure();
            IList expenditureIDList = new ArrayList();
            // i runs from 1 to 49, so 49 boxed int IDs go into the ArrayList. The printed figure
            // is whatever Delete returns.
            for (int i = 1; i < 50; i++)
            {
                expenditureIDList.Add(i);
            }
            Console.WriteLine("成功删除" + expenditure.Delete(expenditureIDList) + "行");
        }

        [Test]
        public void Update()
        {
            Expenditure expenditure = new Expenditure();
            // The arguments are fixed, so every run sends the same values, and only the return
            // value is printed.
            Console.WriteLine("成功更新" + expenditure.Update(100, 1,"张伟",1,0, 1));
        }
    }
}
