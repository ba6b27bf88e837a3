/*
 * Reads and writes rows of the N47_Production table using SQL text built from column-name
 * constants. Per-column factories produce typed parameters, and GetParam exposes them by name.
 * Each write runs in the caller's transaction when one is passed, or on a new connection
 * otherwise, and DeleteList wraps several single-row deletes in one transaction of its own.
 * Besides deleting by key, it can delete by any condition and report how many rows went. Its
 * select can also run inside a transaction and take a trailing clause.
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
	/// Only PageingQuery uses the inherited FastPageInfo; the rest goes through SQLServerHelper.
	/// </summary>
	public class N47_Production_DAL : SB_DBUtility.SqlPagingHandler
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
			// Ordinal comparison against the seven column constants; any other name, null
			// included, throws below.
			if (pn_id == columnName)
			{
			param = pn_idParam(value);
			}
			else if (pn_pid == columnName)
			{
			param = pn_pidParam(value);
			}
			else if (pn_uid == columnName)
			{
			param = pn_uidParam(value);
			}
			else if (pn_date == columnName)
			{
			param = pn_dateParam(value);
			}
			else if (pn_note == columnName)
			{
			param = pn_noteParam(value);
			}
			else if (pn_index == columnName)
			{
			param = pn_indexParam(value);
			}
			else if (pn_complete == columnName)
			{
			param = pn_completeParam(value);
			}

			else
			{
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Parameter names are "@" plus the constant, matching the placeholders built below; pn_id,
		/// pn_pid and pn_uid are all uniqueidentifier.
		/// </summary>
		private SqlParameter pn_idParam(object value) { return new SqlParameter("@pn_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = pn_id, Value = value }; }

		private SqlParameter pn_pidParam(object value) { return new SqlParameter("@pn_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = pn_pid, Value = value }; }

		private SqlParameter pn_uidParam(object value) { return new SqlParameter("@pn_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = pn_uid, Value = value }; }

		private SqlParameter pn_dateParam(object value) { return new SqlParameter("@pn_date", SqlDbType.DateTime) { SourceColumn = pn_date, Value = value }; }

		private SqlParameter pn_noteParam(object value) { return new SqlParameter("@pn_note", SqlDbType.NText) { SourceColumn = pn_note, Value = value }; }

		private SqlParameter pn_indexParam(object value) { return new SqlParameter("@pn_index", SqlDbType.Int, 4) { SourceColumn = pn_index, Value = value }; }

		/// <summary>
		/// pn_complete binds as bit, and the model value is passed without conversion.
		/// </summary>
		private SqlParameter pn_completeParam(object value) { return new SqlParameter("@pn_complete", SqlDbType.Bit, 1) { SourceColumn = pn_complete, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_Production 涉及到的字段

		/// <summary>
		/// Written columns: pn_id is the key and pn_index is left out, so inserts and updates never
		/// set it, while GetWhereData still reads it. Each entry needs a parameter in both Add and
		/// Update.
		/// </summary>
		public string[] columns = new string[] {
			pn_pid,
			pn_uid,
			pn_date,
			pn_note,
			pn_complete
		};
		public static string TableName = "N47_Production";
		public static string pn_id = "pn_id";
		public static string pn_pid = "pn_pid";
		public static string pn_uid = "pn_uid";
		public static string pn_date = "pn_date";
		public static string pn_note = "pn_note";
		public static string pn_index = "pn_index";
		public static string pn_complete = "pn_complete";

		#endregion 数据库表 N47_Production 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_Production数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_Production_Model model, SqlTransaction tran)
		{
			// With the current columns this builds "insert into
			// N47_Production(pn_id,pn_pid,pn_uid,pn_date,pn_note,pn_complete) values
			// (@pn_id,@pn_pid,@pn_uid,@pn_date,@pn_note,@pn_complete) ".
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", pn_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", pn_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Empty Guids and DateTime.MinValue become DBNull; pn_note and pn_complete are passed
			// as the model holds them.
			SqlParameter[] param = {
									pn_idParam(model.pn_id==Guid.Empty?Convert.DBNull:model.pn_id)

									,pn_pidParam(model.pn_pid==Guid.Empty?Convert.DBNull:model.pn_pid)

									,pn_uidParam(model.pn_uid==Guid.Empty?Convert.DBNull:model.pn_uid)

									,pn_dateParam(model.pn_date==DateTime.MinValue?Convert.DBNull:model.pn_date)

									,pn_noteParam(model.pn_note)

									,pn_completeParam(model.pn_complete)

									};
			int result = 0;
			// The caller's transaction is used when given; otherwise the insert commits on its own
			// connection.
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
		public bool Update(N47_Production_Model model, SqlTransaction tran)
		{
			// Rewrites all five columns of the row whose pn_id matches, as in "update
			// N47_Production set  pn_pid = @pn_pid , … pn_complete = @pn_complete  where
			// pn_id=@pn_id"; false means no row matched.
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
			sqlStr.Append(" where pn_id=@pn_id  ");

			SqlParameter[] param = {
									pn_idParam(model.pn_id==Guid.Empty?Convert.DBNull:model.pn_id)

									,pn_pidParam(model.pn_pid==Guid.Empty?Convert.DBNull:model.pn_pid)

									,pn_uidParam(model.pn_uid==Guid.Empty?Convert.DBNull:model.pn_uid)

									,pn_dateParam(model.pn_date==DateTime.MinValue?Convert.DBNull:model.pn_date)

									,pn_noteParam(model.pn_note)

									,pn_completeParam(model.pn_complete)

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
			// Runs the delete outside any transaction.
			return DeleteItem(key, null);
		}

		/// <summary>
		/// 删除一条款数据
		/// </summary>
		/// <param name="key">传入对应的主键对象</param>
		/// <returns></returns>
		public bool DeleteItem(Guid key, SqlTransaction tran)
		{
			// Deletes by pn_id; a missing row gives false, not an exception.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", pn_id));
			SqlParameter param = pn_idParam(key);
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
			// Each key is parsed with new Guid, so one malformed key rolls back the deletes
			// already done in this batch. The result counts only rows actually removed, so
			// repeated or missing keys add nothing.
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
					// A failed rollback is ignored, so the original exception is the one rethrown.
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
			// Unlike DeleteItem, this returns the affected row count, which may be zero or many.
			// The condition goes in verbatim, so it must be a full condition whose placeholders
			// are in param. For example DeleteWhereData("pn_pid=@pn_pid", tran, GetParam("pn_pid",
			// pid)) removes every row with that pn_pid.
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
			// Convenience overload with no transaction and no trailing clause.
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
			// Returns pn_id, the written columns and pn_index for rows matching where. A non-empty
			// extra is appended after the condition; for example, where "pn_pid=@pn_pid" with
			// extra "order by pn_date" sorts the result. An empty or null extra adds nothing.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format(" Select {0},{1}", pn_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", pn_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
			sqlStr.Append(string.Format(" Where {0} ", where));
			if (!string.IsNullOrEmpty(extra))
			{
				sqlStr.Append(string.Format(" {0} ", extra));
			}
			DataTable tbl = null;
			// Without a transaction the read uses its own connection; otherwise it is handed the
			// caller's transaction.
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
			// Same handoff to FastPageInfo, with pn_id as the key column and the query's fragments
			// and parameters.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), pn_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// ExecuteScalar gets 1 when any row matches and null when the outer select returns no
			// row.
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
			// Runs query.ToSql() with its parameters on the default connection.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
