/*
 * Turns N47_Dispatch rows into SQL Server commands: insert, update, delete, filtered select,
 * existence checks and paged queries are built as text and run through SQLServerHelper. Each
 * command runs inside the caller's SqlTransaction when one is given and otherwise on
 * WebConnection.ConnectionString. The static column-name strings supply the table text, the
 * parameter names and SourceColumn alike, and columns fixes what Add and Update write. Conditions
 * passed as where go into the SQL verbatim, so their values belong in the SqlParameter arguments.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SB_DBUtility;
using SB_Model;

namespace SB_DAL
{
	/// <summary>
	/// PageingQuery relies on the inherited FastPageInfo; every other method builds its own SQL
	/// text.
	/// </summary>
	public class N47_Dispatch_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			SqlParameter param=null;
			if (d_id == columnName)
			{
			param = d_idParam(value);
			}
			else if (d_pid == columnName)
			{
			param = d_pidParam(value);
			}
			else if (d_uid == columnName)
			{
			param = d_uidParam(value);
			}
			else if (d_date == columnName)
			{
			param = d_dateParam(value);
			}
			else if (d_note == columnName)
			{
			param = d_noteParam(value);
			}
			else if (d_index == columnName)
			{
			param = d_indexParam(value);
			}
			else if (d_complete == columnName)
			{
			param = d_completeParam(value);
			}

			else
			{
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each factory names the parameter "@" plus the column, fixes its SQL type and size, and
		/// sets SourceColumn to that same column.
		/// </summary>
		private SqlParameter d_idParam(object value) { return new SqlParameter("@d_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = d_id, Value = value }; }

		private SqlParameter d_pidParam(object value) { return new SqlParameter("@d_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = d_pid, Value = value }; }

		private SqlParameter d_uidParam(object value) { return new SqlParameter("@d_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = d_uid, Value = value }; }

		private SqlParameter d_dateParam(object value) { return new SqlParameter("@d_date", SqlDbType.DateTime) { SourceColumn = d_date, Value = value }; }

		private SqlParameter d_noteParam(object value) { return new SqlParameter("@d_note", SqlDbType.NText) { SourceColumn = d_note, Value = value }; }

		private SqlParameter d_indexParam(object value) { return new SqlParameter("@d_index", SqlDbType.Int, 4) { SourceColumn = d_index, Value = value }; }

		private SqlParameter d_completeParam(object value) { return new SqlParameter("@d_complete", SqlDbType.Bit, 1) { SourceColumn = d_complete, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_Dispatch 涉及到的字段

		/// <summary>
		/// Order here drives both the insert list and the update SET list; d_id and d_index are
		/// left out, so d_id is written only as the key and no statement in this class writes
		/// d_index.
		/// </summary>
		public string[] columns = new string[] {
			d_pid,
			d_uid,
			d_date,
			d_note,
			d_complete
		};
		public static string TableName = "N47_Dispatch";
		/// <summary>
		/// columns copies these values when each instance is built, so reassigning one later leaves
		/// existing columns arrays unchanged.
		/// </summary>
		public static string d_id = "d_id";
		public static string d_pid = "d_pid";
		public static string d_uid = "d_uid";
		public static string d_date = "d_date";
		public static string d_note = "d_note";
		public static string d_index = "d_index";
		public static string d_complete = "d_complete";

		#endregion 数据库表 N47_Dispatch 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_Dispatch数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_Dispatch_Model model, SqlTransaction tran)
		{
			// Yields "insert into N47_Dispatch(d_id,d_pid,d_uid,d_date,d_note,d_complete) values
			// (@d_id,@d_pid,...,@d_complete) "; the loop puts a comma after every placeholder but
			// the last.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", d_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", d_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Guid.Empty and DateTime.MinValue are read as "not set" and sent as NULL; d_note and
			// d_complete pass through unchanged.
			SqlParameter[] param = {
									d_idParam(model.d_id==Guid.Empty?Convert.DBNull:model.d_id)

									,d_pidParam(model.d_pid==Guid.Empty?Convert.DBNull:model.d_pid)

									,d_uidParam(model.d_uid==Guid.Empty?Convert.DBNull:model.d_uid)

									,d_dateParam(model.d_date==DateTime.MinValue?Convert.DBNull:model.d_date)

									,d_noteParam(model.d_note)

									,d_completeParam(model.d_complete)

									};
			int result = 0;
			// With tran the insert commits or rolls back together with the caller's other work;
			// without it, it runs on its own.
			if (tran != null)
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			if (result > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 修改一个数据
		/// </summary>
		/// <returns></returns>
		public bool Update(N47_Dispatch_Model model, SqlTransaction tran)
		{
			// Every entry of columns is set, so a model field left at Guid.Empty or MinValue
			// overwrites the stored value with NULL.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("update {0} set ", TableName));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format(" {0} = @{0} ", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			// A Guid.Empty key becomes NULL, which matches no row, so Update returns false.
			sqlStr.Append(" where d_id=@d_id  ");

			SqlParameter[] param = {
									d_idParam(model.d_id==Guid.Empty?Convert.DBNull:model.d_id)

									,d_pidParam(model.d_pid==Guid.Empty?Convert.DBNull:model.d_pid)

									,d_uidParam(model.d_uid==Guid.Empty?Convert.DBNull:model.d_uid)

									,d_dateParam(model.d_date==DateTime.MinValue?Convert.DBNull:model.d_date)

									,d_noteParam(model.d_note)

									,d_completeParam(model.d_complete)

								   };
			int result = 0;
			if (tran != null)
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			if (result > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 删除一条款数据
		/// </summary>
		/// <param name="key">传入对应的主键对象</param>
		/// <returns></returns>
		public bool DeleteItem(Guid key)
		{
			return DeleteItem(key, null);
		}

		/// <summary>
		/// 删除一条款数据
		/// </summary>
		/// <param name="key">传入对应的主键对象</param>
		/// <returns></returns>
		public bool DeleteItem(Guid key, SqlTransaction tran)
		{
			// A key with no matching row returns false rather than throwing.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", d_id));
			SqlParameter param = d_idParam(key);
			int result = 0;
			if (tran != null)
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			if (result > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 删除一组数据  返回成功个数
		/// </summary>
		/// <param name="keys">主键组</param>
		/// <returns></returns>
		public int DeleteList(string[] keys)
		{
			// All deletes share one connection and transaction, so they commit together or not at
			// all. Only keys that matched a row are counted: the same key given twice counts once,
			// and an empty array returns 0.
			int result = 0;
			using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					foreach (var item in keys)
					{
						// A string that is not a GUID throws here and rolls back the deletes
						// already done in this call.
						if (DeleteItem(new Guid(item), tran))
						{
							result++;
						}
					}
					tran.Commit();
				}
				catch (Exception ex)
				{
					// Rollback errors are swallowed so that the original exception is the one
					// rethrown.
					try
					{
						tran.Rollback();
					}
					catch
					{
					}
					throw ex;
				}
			}
			return result;
		}

		/// <summary>
		/// 删除数据
		/// </summary>
		/// <param name="where">条件</param>
		/// <param name="tran">事务</param>
		/// <param name="param">参数</param>
		/// <returns></returns>
		public int DeleteWhereData(string where, SqlTransaction tran, params SqlParameter[] param) {
			// An empty where leaves a bare "where" and the statement fails. Returns the
			// affected-row count, not a bool.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0} ", where));
			int result = 0;
			if (tran == null)
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			return result;
		}

		/// <summary>
		/// 按指定条件查询表数据
		/// </summary>
		/// <param name="where"></param>
		/// <param name="commandParameters"></param>
		/// <returns></returns>
		public DataTable GetWhereData(string where, params SqlParameter[] commandParameters)
		{
			return GetWhereData(null, where, string.Empty, commandParameters);
		}

		/// <summary>
		/// 按指定条件查询表数据
		/// </summary>
		/// <param name="tran"></param>
		/// <param name="where"></param>
		/// <param name="extra">附加在条件之后的语句（如排序），可为空</param>
		/// <param name="commandParameters"></param>
		/// <returns></returns>
		public DataTable GetWhereData(SqlTransaction tran, string where, string extra, params SqlParameter[] commandParameters)
		{
			// Yields " Select d_id,d_pid,d_uid,d_date,d_note,d_complete,d_index From N47_Dispatch
			// Where ... ", so d_index is the last result column.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format(" Select {0},{1}", d_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", d_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
			sqlStr.Append(string.Format(" Where {0} ", where));
			// A null or empty extra is skipped; otherwise it follows the condition verbatim, for
			// example an order by clause.
			if (!string.IsNullOrEmpty(extra))
			{
				sqlStr.Append(string.Format(" {0} ", extra));
			}
			DataTable tbl = null;
			if (tran == null)
			{
				tbl = SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), commandParameters);
			}
			else
			{
				tbl = SQLServerHelper.DataTable(tran, CommandType.Text, sqlStr.ToString(), commandParameters);
			}
			return tbl;
		}

		#endregion 基础方法


		
		/// <summary>
		///  分页查询
		/// </summary>
		/// <param name="pageindex">当前页数</param>
		/// <param name="pagesize">每页大小</param>
		/// <param name="query">查询条件</param>
		/// <param name="count">总记录</param>
		/// <returns></returns>
		public DataTable PageingQuery(Int32 pageindex, Int32 pagesize, MyQuery query, out Int32 count)
		{
			// d_id is handed to FastPageInfo as the key column and TableName as the table; all
			// other fragments and the parameters come from query.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), d_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// The outer select yields a row only when the inner one matches; with no row the
			// scalar comes back null and the method returns false. Always uses the connection
			// string, never a transaction.
			string sql = string.Format("Select 1 Where Exists (Select 1 From {0} where {1})", TableName, where);
			object result = SQLServerHelper.ExecuteScalar(WebConnection.ConnectionString, CommandType.Text, sql, param);
			if (result != null)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public DataTable QueryData(MyQuery query)
		{
			// Runs whatever SQL query builds, with its parameters; nothing here ties it to
			// N47_Dispatch.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
