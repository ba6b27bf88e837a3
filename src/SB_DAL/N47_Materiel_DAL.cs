/*
 * Carries N47_Materiel rows to SQL Server: insert, update, delete, filtered select, existence
 * checks and paged queries are built as text and run through SQLServerHelper. Each command joins
 * the caller's SqlTransaction if given, else uses WebConnection.ConnectionString. The static
 * column-name strings are reused as SQL column text, parameter names and SourceColumn, and columns
 * fixes what Add and Update write. where text is spliced in unchanged, so values must arrive as
 * SqlParameter arguments.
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
	/// PageingQuery defers to the inherited FastPageInfo; the other methods write their own SQL.
	/// </summary>
	public class N47_Materiel_DAL : SB_DBUtility.SqlPagingHandler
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
			if (m_id == columnName)
			{
			param = m_idParam(value);
			}
			else if (m_pid == columnName)
			{
			param = m_pidParam(value);
			}
			else if (m_uid == columnName)
			{
			param = m_uidParam(value);
			}
			else if (m_date == columnName)
			{
			param = m_dateParam(value);
			}
			else if (m_note == columnName)
			{
			param = m_noteParam(value);
			}
			else if (m_index == columnName)
			{
			param = m_indexParam(value);
			}
			else if (m_complete == columnName)
			{
			param = m_completeParam(value);
			}

			else
			{
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each factory names the parameter "@" plus the column, fixes SQL type and size, and sets
		/// SourceColumn to that column.
		/// </summary>
		private SqlParameter m_idParam(object value) { return new SqlParameter("@m_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = m_id, Value = value }; }

		private SqlParameter m_pidParam(object value) { return new SqlParameter("@m_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = m_pid, Value = value }; }

		private SqlParameter m_uidParam(object value) { return new SqlParameter("@m_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = m_uid, Value = value }; }

		private SqlParameter m_dateParam(object value) { return new SqlParameter("@m_date", SqlDbType.DateTime) { SourceColumn = m_date, Value = value }; }

		private SqlParameter m_noteParam(object value) { return new SqlParameter("@m_note", SqlDbType.NText) { SourceColumn = m_note, Value = value }; }

		private SqlParameter m_indexParam(object value) { return new SqlParameter("@m_index", SqlDbType.Int, 4) { SourceColumn = m_index, Value = value }; }

		private SqlParameter m_completeParam(object value) { return new SqlParameter("@m_complete", SqlDbType.Bit, 1) { SourceColumn = m_complete, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_Materiel 涉及到的字段

		/// <summary>
		/// This order feeds both the insert list and the update SET list; m_id and m_index are
		/// omitted, so m_id is written only as the key and no statement in this class writes
		/// m_index.
		/// </summary>
		public string[] columns = new string[] {
			m_pid,
			m_uid,
			m_date,
			m_note,
			m_complete
		};
		public static string TableName = "N47_Materiel";
		/// <summary>
		/// columns takes a copy of these values per instance, so reassigning one later leaves
		/// existing columns arrays as they were.
		/// </summary>
		public static string m_id = "m_id";
		public static string m_pid = "m_pid";
		public static string m_uid = "m_uid";
		public static string m_date = "m_date";
		public static string m_note = "m_note";
		public static string m_index = "m_index";
		public static string m_complete = "m_complete";

		#endregion 数据库表 N47_Materiel 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_Materiel数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_Materiel_Model model, SqlTransaction tran)
		{
			// Yields "insert into N47_Materiel(m_id,m_pid,m_uid,m_date,m_note,m_complete) values
			// (@m_id,@m_pid,...,@m_complete) "; every placeholder but the last is followed by a
			// comma.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", m_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", m_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Guid.Empty and DateTime.MinValue count as "not set" and become NULL; m_note and
			// m_complete are passed unchanged.
			SqlParameter[] param = {
									m_idParam(model.m_id==Guid.Empty?Convert.DBNull:model.m_id)

									,m_pidParam(model.m_pid==Guid.Empty?Convert.DBNull:model.m_pid)

									,m_uidParam(model.m_uid==Guid.Empty?Convert.DBNull:model.m_uid)

									,m_dateParam(model.m_date==DateTime.MinValue?Convert.DBNull:model.m_date)

									,m_noteParam(model.m_note)

									,m_completeParam(model.m_complete)

									};
			int result = 0;
			// With tran the insert shares the caller's commit or rollback; without it, it runs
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
		public bool Update(N47_Materiel_Model model, SqlTransaction tran)
		{
			// All columns are set, so a model field left at Guid.Empty or MinValue replaces the
			// stored value with NULL.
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
			// A Guid.Empty m_id becomes NULL, which matches no row, so Update returns false.
			sqlStr.Append(" where m_id=@m_id  ");

			SqlParameter[] param = {
									m_idParam(model.m_id==Guid.Empty?Convert.DBNull:model.m_id)

									,m_pidParam(model.m_pid==Guid.Empty?Convert.DBNull:model.m_pid)

									,m_uidParam(model.m_uid==Guid.Empty?Convert.DBNull:model.m_uid)

									,m_dateParam(model.m_date==DateTime.MinValue?Convert.DBNull:model.m_date)

									,m_noteParam(model.m_note)

									,m_completeParam(model.m_complete)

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
			// A key without a matching row returns false instead of throwing.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", m_id));
			SqlParameter param = m_idParam(key);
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
			// One connection and one transaction cover all deletes, so they commit together or not
			// at all. Only keys that matched a row are counted: a duplicate key counts once, and
			// an empty array returns 0.
			int result = 0;
			using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					foreach (var item in keys)
					{
						// A non-GUID string throws here and rolls back deletes already done.
						if (DeleteItem(new Guid(item), tran))
						{
							result++;
						}
					}
					tran.Commit();
				}
				catch (Exception ex)
				{
					// Rollback errors are dropped so the original exception is rethrown.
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
			// An empty where leaves a bare "where" and the statement fails. Returns the number of
			// rows removed.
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
			// No transaction and no trailing clause.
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
			StringBuilder sqlStr = new StringBuilder();
			// Yields " Select m_id,m_pid,m_uid,m_date,m_note,m_complete,m_index From N47_Materiel
			// Where ... ", so m_index is the last column.
			sqlStr.Append(string.Format(" Select {0},{1}", m_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", m_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
			sqlStr.Append(string.Format(" Where {0} ", where));
			// A null or empty extra is skipped; otherwise it is appended verbatim after the
			// condition, for example an order by clause.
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
			// m_id goes to FastPageInfo as the key column and TableName as the table; everything
			// else comes from query.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), m_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// The outer select returns a row only if the inner one matches; otherwise the scalar
			// is null and the result false. It always uses the connection string, never a
			// transaction.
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
			// Runs the SQL that query builds with its parameters; nothing here limits it to
			// N47_Materiel.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
