/*
 * Reads and writes rows of the N47_WorkSchedule table by building SQL text from column-name fields
 * and binding values through typed SqlParameter objects. Add, Update and DeleteItem run inside a
 * given SqlTransaction, or alone on WebConnection.ConnectionString when none is given. DeleteList
 * opens its own connection and transaction and reuses DeleteItem for each key. ws_id is handled
 * apart from the columns list and ws_index is only read. Paging goes through the inherited
 * FastPageInfo with pieces taken from a MyQuery.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SB_DBUtility;
using SB_Model;

namespace SB_DAL
{
	public class N47_WorkSchedule_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			// Column names are compared with case-sensitive equality. For example,
			// GetParam("ws_content", s) returns @ws_content as NVarChar(500).
			SqlParameter param=null;
			if (ws_id == columnName)
			{
			param = ws_idParam(value);
			}
			else if (ws_pid == columnName)
			{
			param = ws_pidParam(value);
			}
			else if (ws_uid == columnName)
			{
			param = ws_uidParam(value);
			}
			else if (ws_date == columnName)
			{
			param = ws_dateParam(value);
			}
			else if (ws_content == columnName)
			{
			param = ws_contentParam(value);
			}
			else if (ws_index == columnName)
			{
			param = ws_indexParam(value);
			}
			else if (ws_note == columnName)
			{
			param = ws_noteParam(value);
			}

			else
			{
				// Any name that is not one of the seven column fields throws, so a null parameter
				// never comes back.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each builder fixes the parameter name, SQL type, size and SourceColumn, and passes the
		/// value through untouched.
		/// </summary>
		private SqlParameter ws_idParam(object value) { return new SqlParameter("@ws_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = ws_id, Value = value }; }

		private SqlParameter ws_pidParam(object value) { return new SqlParameter("@ws_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = ws_pid, Value = value }; }

		private SqlParameter ws_uidParam(object value) { return new SqlParameter("@ws_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = ws_uid, Value = value }; }

		private SqlParameter ws_dateParam(object value) { return new SqlParameter("@ws_date", SqlDbType.DateTime) { SourceColumn = ws_date, Value = value }; }

		private SqlParameter ws_contentParam(object value) { return new SqlParameter("@ws_content", SqlDbType.NVarChar, 500) { SourceColumn = ws_content, Value = value }; }

		private SqlParameter ws_indexParam(object value) { return new SqlParameter("@ws_index", SqlDbType.Int, 4) { SourceColumn = ws_index, Value = value }; }

		/// <summary>
		/// Note is NText with no size, while content is limited to NVarChar(500).
		/// </summary>
		private SqlParameter ws_noteParam(object value) { return new SqlParameter("@ws_note", SqlDbType.NText) { SourceColumn = ws_note, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_WorkSchedule 涉及到的字段

		/// <summary>
		/// The five non-key columns written by Add and Update, in SQL order. ws_id is named
		/// separately and ws_index is never written.
		/// </summary>
		public string[] columns = new string[] {
			ws_pid,
			ws_uid,
			ws_date,
			ws_content,
			ws_note
		};
		/// <summary>
		/// The table and column names are placed directly into SQL text and must match the database
		/// identifiers.
		/// </summary>
		public static string TableName = "N47_WorkSchedule";
		public static string ws_id = "ws_id";
		public static string ws_pid = "ws_pid";
		public static string ws_uid = "ws_uid";
		public static string ws_date = "ws_date";
		public static string ws_content = "ws_content";
		public static string ws_index = "ws_index";
		public static string ws_note = "ws_note";

		#endregion 数据库表 N47_WorkSchedule 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_WorkSchedule数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_WorkSchedule_Model model, SqlTransaction tran)
		{
			// Produces insert into
			// N47_WorkSchedule(ws_id,ws_pid,ws_uid,ws_date,ws_content,ws_note) values
			// (@ws_id,@ws_pid,@ws_uid,@ws_date,@ws_content,@ws_note).
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", ws_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", ws_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Guid.Empty and DateTime.MinValue are sent as DBNull; content and note are passed as
			// they are.
			SqlParameter[] param = {
									ws_idParam(model.ws_id==Guid.Empty?Convert.DBNull:model.ws_id)

									,ws_pidParam(model.ws_pid==Guid.Empty?Convert.DBNull:model.ws_pid)

									,ws_uidParam(model.ws_uid==Guid.Empty?Convert.DBNull:model.ws_uid)

									,ws_dateParam(model.ws_date==DateTime.MinValue?Convert.DBNull:model.ws_date)

									,ws_contentParam(model.ws_content)

									,ws_noteParam(model.ws_note)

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
			// True only when the insert affected a row.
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
		public bool Update(N47_WorkSchedule_Model model, SqlTransaction tran)
		{
			// Every listed column is overwritten, so the model must carry the full row, not just
			// the changed fields.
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
			sqlStr.Append(" where ws_id=@ws_id  ");

			// A key of Guid.Empty becomes NULL, matches no row through ws_id=@ws_id, and so yields
			// false.
			SqlParameter[] param = {
									ws_idParam(model.ws_id==Guid.Empty?Convert.DBNull:model.ws_id)

									,ws_pidParam(model.ws_pid==Guid.Empty?Convert.DBNull:model.ws_pid)

									,ws_uidParam(model.ws_uid==Guid.Empty?Convert.DBNull:model.ws_uid)

									,ws_dateParam(model.ws_date==DateTime.MinValue?Convert.DBNull:model.ws_date)

									,ws_contentParam(model.ws_content)

									,ws_noteParam(model.ws_note)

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
			// Passes a null transaction, so the delete runs by itself.
			return DeleteItem(key, null);
		}

		/// <summary>
		/// 删除一条款数据
		/// </summary>
		/// <param name="key">传入对应的主键对象</param>
		/// <returns></returns>
		public bool DeleteItem(Guid key, SqlTransaction tran)
		{
			// A key with no row returns false instead of throwing.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", ws_id));
			SqlParameter param = ws_idParam(key);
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
			// Runs every delete in one transaction and counts only keys that matched a row. If any
			// key throws, for example a string that is not a Guid, the deletes already done are
			// rolled back and the exception is raised again.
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
					// A rollback error is discarded so the original exception reaches the caller.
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
		/// 按指定条件查询表数据
		/// </summary>
		/// <param name="where"></param>
		/// <param name="commandParameters"></param>
		/// <returns></returns>
		public DataTable GetWhereData(string where, params SqlParameter[] commandParameters)
		{
			// Selects ws_id, the five listed columns and ws_index. The where text must not be
			// empty, or the statement ends in a bare Where.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format(" Select {0},{1}", ws_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", ws_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
			sqlStr.Append(string.Format(" Where {0} ", where));
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), commandParameters);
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
			// ws_id is the key column handed to the paging helper, and count receives the total it
			// reports.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), ws_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// A match yields one row holding 1; no match yields no row, and a null scalar means
			// false.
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
			// Runs the statement and parameters the query builds, on a standalone connection.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
