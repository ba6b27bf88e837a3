/*
 * Runs SQL Server commands and returns an affected row count, a first value, or a filled
 * DataTable. Overloads that take a connection string open a new connection for the one call and
 * dispose it when their using block ends. Overloads that take a SqlTransaction run on the
 * transaction's connection and leave it open. Every route builds its command through
 * PrepareCommand and clears the command's parameter collection in a finally block, even when
 * execution throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SB_DBUtility
{
    /// <summary>
    /// SQLServer数据库访问辅助类。
    /// 参数值为null时按DBNull发送；每次执行后参数从命令中移除，同一组参数可以再次使用。
    /// </summary>
    public static class SQLServerHelper
    {
        /// <summary>
        /// 执行SQL语句，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();
                return ExecuteNonQuery(conn, null, cmdType, cmdText, commandParameters);
            }
        }

        /// <summary>
        /// 在事务中执行SQL语句，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return ExecuteNonQuery(trans.Connection, trans, cmdType, cmdText, commandParameters);
        }

        /// <summary>
        /// 执行查询，返回第一行第一列；没有数据行时返回null
        /// </summary>
        public static object ExecuteScalar(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();
                SqlCommand cmd = PrepareCommand(conn, null, cmdType, cmdText, commandParameters);
                try
                {
                    // A first column holding NULL gives DBNull.Value, not null.
                    return cmd.ExecuteScalar();
                }
                finally
                {
                    // Clearing detaches the parameters, because ADO.NET refuses to add a
                    // SqlParameter that still belongs to another SqlParameterCollection.
                    cmd.Parameters.Clear();
                }
            }
        }

        /// <summary>
        /// 执行查询，返回数据表
        /// </summary>
        public static DataTable DataTable(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();
                return DataTable(conn, null, cmdType, cmdText, commandParameters);
            }
        }

        /// <summary>
        /// 在事务中执行查询，返回数据表
        /// </summary>
        public static DataTable DataTable(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return DataTable(trans.Connection, trans, cmdType, cmdText, commandParameters);
        }

        private static int ExecuteNonQuery(SqlConnection conn, SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] commandParameters)
        {
            SqlCommand cmd = PrepareCommand(conn, trans, cmdType, cmdText, commandParameters);
            try
            {
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Parameters.Clear();
            }
        }

        private static DataTable DataTable(SqlConnection conn, SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] commandParameters)
        {
            SqlCommand cmd = PrepareCommand(conn, trans, cmdType, cmdText, commandParameters);
            try
            {
                DataTable table = new DataTable();
                using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                {
                    // Fill leaves an already open connection open, so its closing stays with the
                    // caller's using block or the transaction's owner.
                    adapter.Fill(table);
                }
                return table;
            }
            finally
            {
                cmd.Parameters.Clear();
            }
        }

        private static SqlCommand PrepareCommand(SqlConnection conn, SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] commandParameters)
        {
            // Passing trans attaches the command to that transaction; with null the command runs
            // outside any transaction.
            SqlCommand cmd = new SqlCommand(cmdText, conn, trans);
            cmd.CommandType = cmdType;
            if (commandParameters != null)
            {
                foreach (SqlParameter param in commandParameters)
                {
                    // This changes the caller's parameter objects in place. A parameter whose
                    // Value is null counts as not supplied rather than as SQL NULL, so it is
                    // replaced with DBNull.Value.
                    if (param.Value == null)
                    {
                        param.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(param);
                }
            }
            return cmd;
        }
    }
}
