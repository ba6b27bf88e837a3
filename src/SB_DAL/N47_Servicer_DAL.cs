/*
 * Turns N47_Servicer_Model objects and caller-supplied conditions into SQL Server commands against
 * the N47_Servicer table. The statement text is built from the static column-name fields and the
 * columns array, and each value is wrapped by a typed private parameter factory before
 * SQLServerHelper runs the command. Write and read methods use the caller's SqlTransaction when
 * one is given; otherwise they use a new connection from WebConnection.ConnectionString.
 * DeleteList opens one connection and transaction and sends every key through DeleteItem, so the
 * deletes commit or roll back together. Paged reads go through the inherited FastPageInfo, fed
 * with MyQuery fragments.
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
	/// Derives from SqlPagingHandler to get FastPageInfo, which PageingQuery calls.
	/// </summary>
	public class N47_Servicer_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			// Compares columnName with the static name fields by exact, case-sensitive string
			// equality. For example, "s_note" yields an @s_note Text parameter, while "S_note"
			// falls through to the exception. s_index is accepted here even though Add and Update
			// never write it.
			SqlParameter param=null;
			if (s_id == columnName)
			{
			param = s_idParam(value);
			}
			else if (s_pid == columnName)
			{
			param = s_pidParam(value);
			}
			else if (s_uid == columnName)
			{
			param = s_uidParam(value);
			}
			else if (s_date == columnName)
			{
			param = s_dateParam(value);
			}
			else if (s_note == columnName)
			{
			param = s_noteParam(value);
			}
			else if (s_index == columnName)
			{
			param = s_indexParam(value);
			}
			else if (s_complete == columnName)
			{
			param = s_completeParam(value);
			}
			else if (s_completeDate == columnName)
			{
			param = s_completeDateParm(value);
			}

			else
			{
				// Unknown names throw instead of returning null, so a caller never receives a
				// missing parameter.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each factory names the parameter "@" plus the column and sets SourceColumn to that same
		/// name. The Guid columns use size 16, the byte length of a Guid.
		/// </summary>
		private SqlParameter s_idParam(object value) { return new SqlParameter("@s_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = s_id, Value = value }; }

		private SqlParameter s_pidParam(object value) { return new SqlParameter("@s_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = s_pid, Value = value }; }

		private SqlParameter s_uidParam(object value) { return new SqlParameter("@s_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = s_uid, Value = value }; }

		private SqlParameter s_dateParam(object value) { return new SqlParameter("@s_date", SqlDbType.DateTime) { SourceColumn = s_date, Value = value }; }

		private SqlParameter s_noteParam(object value) { return new SqlParameter("@s_note", SqlDbType.Text) { SourceColumn = s_note, Value = value }; }

		/// <summary>
		/// The s_index factory is reached only through GetParam; none of the insert or update code
		/// below builds it.
		/// </summary>
		private SqlParameter s_indexParam(object value) { return new SqlParameter("@s_index", SqlDbType.Int, 4) { SourceColumn = s_index, Value = value }; }

		private SqlParameter s_completeParam(object value) { return new SqlParameter("@s_complete", SqlDbType.Bit, 1) { SourceColumn = s_complete, Value = value }; }

		private SqlParameter s_completeDateParm(object value) { return new SqlParameter("@s_completeDate", SqlDbType.DateTime) { SourceColumn = s_completeDate, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_Servicer 涉及到的字段

		/// <summary>
		/// Holds the writable columns in statement order. s_id is left out because Add and Update
		/// place it separately, as the first insert value and as the where key. s_index is left
		/// out, so it is only ever read. Values bind by parameter name, so reordering this array
		/// changes the SQL text but not which value lands in which column.
		/// </summary>
		public string[] columns = new string[] {
			s_pid,
			s_uid,
			s_date,
			s_note,
			s_complete,
			s_completeDate
		};
		/// <summary>
		/// These public static names are spliced into every statement below, so editing one changes
		/// every generated query.
		/// </summary>
		public static string TableName = "N47_Servicer";
		public static string s_id = "s_id";
		public static string s_pid = "s_pid";
		public static string s_uid = "s_uid";
		public static string s_date = "s_date";
		public static string s_note = "s_note";
		public static string s_index = "s_index";
		public static string s_complete = "s_complete";
		public static string s_completeDate = "s_completeDate";

		#endregion 数据库表 N47_Servicer 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_Servicer数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_Servicer_Model model, SqlTransaction tran)
		{
			// For the six listed columns this builds insert into
			// N47_Servicer(s_id,s_pid,s_uid,s_date,s_note,s_complete,s_completeDate) values
			// (@s_id,@s_pid,@s_uid,@s_date,@s_note,@s_complete,@s_completeDate).
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", s_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", s_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				// A comma goes only between placeholders, so the last one is followed directly by
				// the closing parenthesis.
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Guid.Empty and DateTime.MinValue count as unset and are sent as DBNull, so an
			// unfilled key or date becomes NULL in the row. s_note and s_complete pass through
			// unchanged.
			SqlParameter[] param = {
									s_idParam(model.s_id==Guid.Empty?Convert.DBNull:model.s_id)

									,s_pidParam(model.s_pid==Guid.Empty?Convert.DBNull:model.s_pid)

									,s_uidParam(model.s_uid==Guid.Empty?Convert.DBNull:model.s_uid)

									,s_dateParam(model.s_date==DateTime.MinValue?Convert.DBNull:model.s_date)

									,s_noteParam(model.s_note)

									,s_completeParam(model.s_complete)

									,s_completeDateParm(model.s_completeDate==DateTime.MinValue?Convert.DBNull:model.s_completeDate)

									};
			int result = 0;
			// With a transaction, the insert joins the caller's unit of work and is not committed
			// here; without one, it runs on its own connection.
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
		public bool Update(N47_Servicer_Model model, SqlTransaction tran)
		{
			// Rewrites all six columns in one statement, for example update N47_Servicer set s_pid
			// = @s_pid , ... , s_completeDate = @s_completeDate where s_id=@s_id. Any unset Guid
			// or date in the model therefore replaces the stored value with NULL.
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
			sqlStr.Append(" where s_id=@s_id  ");

			// The key gets the same Empty-to-DBNull mapping, so an empty s_id compares with NULL,
			// matches no row, and the method returns false.
			SqlParameter[] param = {
									s_idParam(model.s_id==Guid.Empty?Convert.DBNull:model.s_id)
									,s_pidParam(model.s_pid==Guid.Empty?Convert.DBNull:model.s_pid)
									,s_uidParam(model.s_uid==Guid.Empty?Convert.DBNull:model.s_uid)
									,s_dateParam(model.s_date==DateTime.MinValue?Convert.DBNull:model.s_date)
									,s_noteParam(model.s_note)
									,s_completeParam(model.s_complete)
									,s_completeDateParm(model.s_completeDate==DateTime.MinValue?Convert.DBNull:model.s_completeDate)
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
			// A null transaction makes the overload below run on its own connection.
			return DeleteItem(key, null);
		}

		/// <summary>
		/// 删除一条款数据
		/// </summary>
		/// <param name="key">传入对应的主键对象</param>
		/// <returns></returns>
		public bool DeleteItem(Guid key, SqlTransaction tran)
		{
			// The key is sent as given, without the Empty-to-DBNull mapping used by Add and
			// Update, so Guid.Empty is matched literally.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", s_id));
			SqlParameter param = s_idParam(key);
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
			// result counts only keys that matched a row, so absent ids lower the count without
			// failing. A key that is not a Guid string makes new Guid throw, which rolls back
			// every delete done so far and rethrows.
			int result = 0;
			using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					foreach (var item in keys)
					{
						if (DeleteItem(new Guid(item), tran))
						{
							result++;
						}
					}
					tran.Commit();
				}
				catch (Exception ex)
				{
					// A failing rollback is swallowed so that the exception from the delete loop
					// is the one that propagates.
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
		/// <param name="param">参数</param>
		/// <returns></returns>
		public int DeleteWhereData(string where, SqlTransaction tran, params SqlParameter[] param) {
			// where is inserted verbatim after the where keyword, and its @ placeholders must
			// match names in param. The raw affected-row count is returned, so zero or many rows
			// are both possible results.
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
		/// 删除数据
		/// </summary>
		/// <param name="where"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		public int DeleteWhereData(string where, params SqlParameter[] param)
		{
			return DeleteWhereData(where, null, param);
		}

		/// <summary>
		/// 按指定条件查询表数据
		/// </summary>
		/// <param name="where"></param>
		/// <param name="commandParameters"></param>
		/// <returns></returns>
		public DataTable GetWhereData(string where, params SqlParameter[] commandParameters)
		{
			return GetWhereData(null, where, commandParameters);
		}

		/// <summary>
		/// 按指定条件查询表数据
		/// </summary>
		/// <param name="tran"></param>
		/// <param name="where"></param>
		/// <param name="commandParameters"></param>
		/// <returns></returns>
		public DataTable GetWhereData(SqlTransaction tran, string where, params SqlParameter[] commandParameters)
		{
			StringBuilder sqlStr = new StringBuilder();
			// Selects s_id, the six writable columns, then s_index, so the returned table carries
			// all eight columns in that order.
			sqlStr.Append(string.Format(" Select {0},{1}", s_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", s_index));			sqlStr.Append(string.Format(" From {0} ", TableName));
			sqlStr.Append(string.Format(" Where {0} ", where));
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
			// Passes s_id as the key column and TableName, together with the column, from, where
			// and order fragments and the parameters taken from query. count is filled by
			// FastPageInfo.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), s_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// The outer select yields a row only when some row matches where, and any non-null
			// scalar is treated as a match.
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
			// MyQuery supplies both the whole SQL text and its parameters; only the connection
			// string comes from this class.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
