/*
 * Maps N47_ImageText rows onto SQL Server commands: insert, update, delete, filtered select,
 * existence checks and paged queries are assembled as text and executed through SQLServerHelper. A
 * command uses the caller's SqlTransaction when one is passed and otherwise
 * WebConnection.ConnectionString. The static column-name strings serve as SQL column text,
 * parameter names and SourceColumn, and columns decides what Add and Update write. where strings
 * are inserted verbatim, so their values must travel in the SqlParameter arguments.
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
	/// Only PageingQuery uses the inherited FastPageInfo; the rest assemble their own SQL text.
	/// </summary>
	public class N47_ImageText_DAL : SB_DBUtility.SqlPagingHandler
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
			if (it_id == columnName)
			{
			param = it_idParam(value);
			}
			else if (it_pid == columnName)
			{
			param = it_pidParam(value);
			}
			else if (it_uid == columnName)
			{
			param = it_uidParam(value);
			}
			else if (it_date == columnName)
			{
			param = it_dateParam(value);
			}
			else if (it_note == columnName)
			{
			param = it_noteParam(value);
			}
			else if (it_index == columnName)
			{
			param = it_indexParam(value);
			}
			else if (it_complete == columnName)
			{
			param = it_completeParam(value);
			}
			else if (it_completeDate == columnName)
			{
			param = it_completeDateParam(value);
			}

			else
			{
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Every factory names the parameter "@" plus its column, sets the SQL type and size, and
		/// points SourceColumn at that column.
		/// </summary>
		private SqlParameter it_idParam(object value) { return new SqlParameter("@it_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = it_id, Value = value }; }

		private SqlParameter it_pidParam(object value) { return new SqlParameter("@it_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = it_pid, Value = value }; }

		private SqlParameter it_uidParam(object value) { return new SqlParameter("@it_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = it_uid, Value = value }; }

		private SqlParameter it_dateParam(object value) { return new SqlParameter("@it_date", SqlDbType.DateTime) { SourceColumn = it_date, Value = value }; }

		private SqlParameter it_noteParam(object value) { return new SqlParameter("@it_note", SqlDbType.NText) { SourceColumn = it_note, Value = value }; }

		private SqlParameter it_indexParam(object value) { return new SqlParameter("@it_index", SqlDbType.Int, 4) { SourceColumn = it_index, Value = value }; }

		private SqlParameter it_completeParam(object value) { return new SqlParameter("@it_complete", SqlDbType.Bit, 1) { SourceColumn = it_complete, Value = value }; }

		private SqlParameter it_completeDateParam(object value) { return new SqlParameter("@it_completeDate", SqlDbType.DateTime) { SourceColumn = it_completeDate, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_ImageText 涉及到的字段

		/// <summary>
		/// The order here is used for both the insert list and the update SET list; it_id and
		/// it_index are excluded, so it_id is only written as the key and no statement in this
		/// class writes it_index.
		/// </summary>
		public string[] columns = new string[] {
			it_pid,
			it_uid,
			it_date,
			it_note,
			it_complete,
			it_completeDate
		};
		public static string TableName = "N47_ImageText";
		/// <summary>
		/// Each instance copies these values into columns at construction, so reassigning one
		/// afterwards does not change existing columns arrays.
		/// </summary>
		public static string it_id = "it_id";
		public static string it_pid = "it_pid";
		public static string it_uid = "it_uid";
		public static string it_date = "it_date";
		public static string it_note = "it_note";
		public static string it_index = "it_index";
		public static string it_complete = "it_complete";
		public static string it_completeDate = "it_completeDate";

		#endregion 数据库表 N47_ImageText 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_ImageText数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_ImageText_Model model, SqlTransaction tran)
		{
			// Yields "insert into
			// N47_ImageText(it_id,it_pid,it_uid,it_date,it_note,it_complete,it_completeDate)
			// values (@it_id,...,@it_completeDate) "; a comma follows each placeholder except the
			// last.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", it_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", it_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Guid.Empty and DateTime.MinValue, including an unset it_completeDate, are sent as
			// NULL; it_note and it_complete go through unchanged.
			SqlParameter[] param = {
									it_idParam(model.it_id==Guid.Empty?Convert.DBNull:model.it_id)

									,it_pidParam(model.it_pid==Guid.Empty?Convert.DBNull:model.it_pid)

									,it_uidParam(model.it_uid==Guid.Empty?Convert.DBNull:model.it_uid)

									,it_dateParam(model.it_date==DateTime.MinValue?Convert.DBNull:model.it_date)

									,it_noteParam(model.it_note)

									,it_completeParam(model.it_complete)

									,it_completeDateParam(model.it_completeDate==DateTime.MinValue?Convert.DBNull:model.it_completeDate)

									};
			int result = 0;
			// Passing tran ties the insert to the caller's commit or rollback; null makes it stand
			// alone.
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
		public bool Update(N47_ImageText_Model model, SqlTransaction tran)
		{
			// Every entry of columns is assigned, so a model with it_completeDate left at MinValue
			// clears the stored completion date to NULL.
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
			// A Guid.Empty it_id is sent as NULL, which matches no row, so Update returns false.
			sqlStr.Append(" where it_id=@it_id  ");

			SqlParameter[] param = {
									it_idParam(model.it_id==Guid.Empty?Convert.DBNull:model.it_id)

									,it_pidParam(model.it_pid==Guid.Empty?Convert.DBNull:model.it_pid)

									,it_uidParam(model.it_uid==Guid.Empty?Convert.DBNull:model.it_uid)

									,it_dateParam(model.it_date==DateTime.MinValue?Convert.DBNull:model.it_date)

									,it_noteParam(model.it_note)

									,it_completeParam(model.it_complete)

									,it_completeDateParam(model.it_completeDate==DateTime.MinValue?Convert.DBNull:model.it_completeDate)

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
			// No row with the key means false, not an exception.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", it_id));
			SqlParameter param = it_idParam(key);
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
			// The deletes run on one connection under one transaction, so either all of them
			// commit or none do. The count includes only keys that matched a row: a key repeated
			// twice counts once, and an empty array gives 0.
			int result = 0;
			using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					foreach (var item in keys)
					{
						// A string that does not parse as a GUID throws here, undoing deletes
						// already made in this call.
						if (DeleteItem(new Guid(item), tran))
						{
							result++;
						}
					}
					tran.Commit();
				}
				catch (Exception ex)
				{
					// A failing rollback is ignored so that the first exception is what the caller
					// sees.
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
			// An empty where leaves a bare "where" and the statement fails. Returns how many rows
			// were removed.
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
			// Calls the transaction overload with no transaction.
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
			// Yields " Select
			// it_id,it_pid,it_uid,it_date,it_note,it_complete,it_completeDate,it_index From
			// N47_ImageText  Where ... ", so it_index comes last.
			sqlStr.Append(string.Format(" Select {0},{1}", it_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", it_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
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
			// it_id is passed to FastPageInfo as the key column and TableName as the table; all
			// other fragments and parameters come from query.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), it_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// A row exists only when the inner select matches; with no row the scalar is null and
			// the result false. It always uses the connection string, never a transaction.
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
			// Executes the SQL and parameters that query produces; the table is whatever that SQL
			// names.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
