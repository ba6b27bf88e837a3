/*
 * Reads and writes rows of the N47_Program table by building SQL text from fixed column-name
 * fields and binding values through typed SqlParameter objects. Each write method takes an
 * optional SqlTransaction. When one is passed, the statement runs on it; otherwise it runs alone
 * against WebConnection.ConnectionString. The key pm_id and the pm_index column are kept out of
 * the columns list, so writes name pm_id separately and never set pm_index, while reads add both
 * back. Paged reads pass the pieces of a MyQuery to the inherited FastPageInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SB_DBUtility;
using SB_Model;

namespace SB_DAL
{
	public class N47_Program_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			// Names are matched with plain string equality, which is ordinal and case-sensitive,
			// so "PM_ID" finds nothing. For example, GetParam("pm_date", d) returns @pm_date typed
			// DateTime with SourceColumn pm_date.
			SqlParameter param=null;
			if (pm_id == columnName)
			{
			param = pm_idParam(value);
			}
			else if (pm_pid == columnName)
			{
			param = pm_pidParam(value);
			}
			else if (pm_uid == columnName)
			{
			param = pm_uidParam(value);
			}
			else if (pm_date == columnName)
			{
			param = pm_dateParam(value);
			}
			else if (pm_note == columnName)
			{
			param = pm_noteParam(value);
			}
			else if (pm_index == columnName)
			{
			param = pm_indexParam(value);
			}
			else if (pm_complete == columnName)
			{
			param = pm_completeParam(value);
			}

			else
			{
				// Reached for any name other than the seven column fields; an unknown column is an
				// error, never a null parameter.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each builder fixes the parameter name as @ plus the column, along with its SQL type,
		/// size and SourceColumn. The value goes in unchanged, so mapping empty values to DBNull is
		/// the caller's job.
		/// </summary>
		private SqlParameter pm_idParam(object value) { return new SqlParameter("@pm_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = pm_id, Value = value }; }

		private SqlParameter pm_pidParam(object value) { return new SqlParameter("@pm_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = pm_pid, Value = value }; }

		private SqlParameter pm_uidParam(object value) { return new SqlParameter("@pm_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = pm_uid, Value = value }; }

		private SqlParameter pm_dateParam(object value) { return new SqlParameter("@pm_date", SqlDbType.DateTime) { SourceColumn = pm_date, Value = value }; }

		/// <summary>
		/// NText carries no size, so note text of any length is sent as given.
		/// </summary>
		private SqlParameter pm_noteParam(object value) { return new SqlParameter("@pm_note", SqlDbType.NText) { SourceColumn = pm_note, Value = value }; }

		private SqlParameter pm_indexParam(object value) { return new SqlParameter("@pm_index", SqlDbType.Int, 4) { SourceColumn = pm_index, Value = value }; }

		private SqlParameter pm_completeParam(object value) { return new SqlParameter("@pm_complete", SqlDbType.Bit, 1) { SourceColumn = pm_complete, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_Program 涉及到的字段

		/// <summary>
		/// Non-key columns that Add and Update write, in the order their names and placeholders are
		/// emitted. pm_id and pm_index are not listed, so pm_index is only ever read.
		/// </summary>
		public string[] columns = new string[] {
			pm_pid,
			pm_uid,
			pm_date,
			pm_note,
			pm_complete
		};
		/// <summary>
		/// These names are spliced straight into SQL text, so each must match the database
		/// identifier exactly.
		/// </summary>
		public static string TableName = "N47_Program";
		public static string pm_id = "pm_id";
		public static string pm_pid = "pm_pid";
		public static string pm_uid = "pm_uid";
		public static string pm_date = "pm_date";
		public static string pm_note = "pm_note";
		public static string pm_index = "pm_index";
		public static string pm_complete = "pm_complete";

		#endregion 数据库表 N47_Program 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_Program数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_Program_Model model, SqlTransaction tran)
		{
			// Yields, for example, insert into
			// N47_Program(pm_id,pm_pid,pm_uid,pm_date,pm_note,pm_complete) values
			// (@pm_id,@pm_pid,@pm_uid,@pm_date,@pm_note,@pm_complete). The loop puts a comma after
			// every placeholder except the last.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", pm_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", pm_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Guid.Empty and DateTime.MinValue are sent as DBNull, so a model whose pm_id was
			// never set inserts NULL as the key. Note and complete go through as they are.
			SqlParameter[] param = {
									pm_idParam(model.pm_id==Guid.Empty?Convert.DBNull:model.pm_id)

									,pm_pidParam(model.pm_pid==Guid.Empty?Convert.DBNull:model.pm_pid)

									,pm_uidParam(model.pm_uid==Guid.Empty?Convert.DBNull:model.pm_uid)

									,pm_dateParam(model.pm_date==DateTime.MinValue?Convert.DBNull:model.pm_date)

									,pm_noteParam(model.pm_note)

									,pm_completeParam(model.pm_complete)

									};
			int result = 0;
			// With a transaction the insert commits or rolls back with it; without one it runs on
			// its own connection.
			if (tran != null)
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			// True only when at least one row was affected.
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
		public bool Update(N47_Program_Model model, SqlTransaction tran)
		{
			// Produces update N47_Program set  pm_pid = @pm_pid , ... , pm_complete = @pm_complete
			// where pm_id=@pm_id. Every listed column is overwritten, so model fields left at
			// Guid.Empty or DateTime.MinValue clear the stored values to NULL.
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
			sqlStr.Append(" where pm_id=@pm_id  ");

			// The key uses the same Guid.Empty to DBNull mapping. In SQL, pm_id = NULL matches no
			// row, so updating a model without a key changes nothing and returns false.
			SqlParameter[] param = {
									pm_idParam(model.pm_id==Guid.Empty?Convert.DBNull:model.pm_id)

									,pm_pidParam(model.pm_pid==Guid.Empty?Convert.DBNull:model.pm_pid)

									,pm_uidParam(model.pm_uid==Guid.Empty?Convert.DBNull:model.pm_uid)

									,pm_dateParam(model.pm_date==DateTime.MinValue?Convert.DBNull:model.pm_date)

									,pm_noteParam(model.pm_note)

									,pm_completeParam(model.pm_complete)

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
			// Passes a null transaction, so the delete runs on its own connection.
			return DeleteItem(key, null);
		}

		/// <summary>
		/// 删除一条款数据
		/// </summary>
		/// <param name="key">传入对应的主键对象</param>
		/// <returns></returns>
		public bool DeleteItem(Guid key, SqlTransaction tran)
		{
			// Deletes by key only. A key that matches no row returns false instead of throwing,
			// and Guid.Empty is sent as is rather than as DBNull.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", pm_id));
			SqlParameter param = pm_idParam(key);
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
			// All deletes share one transaction, so the batch stands or falls as a whole. The
			// count rises only for keys that matched a row. For example, three keys with one
			// missing commit two deletes and return 2, and an empty array commits and returns 0.
			int result = 0;
			using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					foreach (var item in keys)
					{
						// new Guid throws on a null or badly formatted string, which jumps to the
						// catch and undoes the deletes already made.
						if (DeleteItem(new Guid(item), tran))
						{
							result++;
						}
					}
					tran.Commit();
				}
				catch (Exception ex)
				{
					// A failing rollback is ignored so that the original exception is the one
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
			// The where text follows where exactly as given, and the names it uses must be
			// supplied in param. Returns the number of rows removed, 0 when none match.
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
			// Reads outside any transaction and adds nothing after the condition.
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
			// Selects pm_id, then the listed columns, then pm_index, e.g. Select
			// pm_id,pm_pid,...,pm_complete,pm_index From N47_Program Where pm_pid=@pm_pid. An
			// empty where leaves a bare Where, so pass a condition such as 1=1 to read every row.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format(" Select {0},{1}", pm_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", pm_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
			sqlStr.Append(string.Format(" Where {0} ", where));
			// extra comes after the condition, for clauses such as order by; null or empty adds
			// nothing.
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
			// pm_id is given to the paging helper as the key column. Columns, from, where, order
			// clauses and parameters all come from the query, and count receives the total that
			// FastPageInfo reports.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), pm_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// The outer select returns one row holding 1 only when the inner select finds a match;
			// otherwise it returns no row, and a null result is read as false.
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
			// Runs whatever statement the query builds, with its own parameters, on a separate
			// connection.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
