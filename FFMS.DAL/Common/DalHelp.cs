using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace FFMS.Common
{
    /// <summary>
    /// 数据库访问助手: every data-access class runs its SQL on SQL Server through it. The
    /// connection string is the "ConnectionString" app setting; each dictionary entry becomes a
    /// parameter with its string value.
    /// </summary>
    public class DalHelp
    {
        #region 字段
        private static readonly string connectionString = ConfigurationManager.AppSettings["ConnectionString"];
        #endregion

        #region 属性
        /// <summary>
        /// 是否使用事务: when set, ExecuteNonQuery commits its statement, or rolls it back and
        /// rethrows.
        /// </summary>
        public bool EnableTransaction { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 填充数据集
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="dataSet">数据集</param>
        /// <param name="tableNames">结果集对应的表名</param>
        /// <param name="param">参数</param>
        public void Fill(string sql, DataSet dataSet, string[] tableNames, Dictionary<string, string> param)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = CreateCommand(sql, param, connection))
            {
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    dataSet.Load(reader, LoadOption.OverwriteChanges, tableNames);
                }
            }
        }

        /// <summary>
        /// 返回第一行第一列
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="param">参数</param>
        /// <returns>第一行第一列的值</returns>
        public object ExecuteScalar(string sql, Dictionary<string, string> param)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = CreateCommand(sql, param, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// 返回数据读取器，关闭读取器时关闭连接
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="param">参数</param>
        /// <returns>SqlDataReader</returns>
        public SqlDataReader ExecuteReader(string sql, Dictionary<string, string> param)
        {
            SqlConnection connection = new SqlConnection(connectionString);
            SqlCommand command = CreateCommand(sql, param, connection);
            connection.Open();
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// 执行增删改
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="param">参数</param>
        /// <returns>受影响的行数</returns>
        public int ExecuteNonQuery(string sql, Dictionary<string, string> param)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = CreateCommand(sql, param, connection))
            {
                connection.Open();
                if (!EnableTransaction)
                {
                    return command.ExecuteNonQuery();
                }
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    command.Transaction = transaction;
                    try
                    {
                        int result = command.ExecuteNonQuery();
                        transaction.Commit();
                        return result;
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        private static SqlCommand CreateCommand(string sql, Dictionary<string, string> param, SqlConnection connection)
        {
            SqlCommand command = new SqlCommand(sql, connection);
            foreach (KeyValuePair<string, string> item in param)
            {
                command.Parameters.AddWithValue(item.Key, item.Value);
            }
            return command;
        }
        #endregion
    }
}
