/*
 * Reads and writes rows of table N47_DeliveryNoteDetails through SQLServerHelper. Static strings
 * name the table and its columns, and columns lists the six columns that Add and Update write.
 * Per-column factories build typed SqlParameters, which GetParam finds by name. Writes use a
 * caller's transaction or WebConnection.ConnectionString. DeleteList deletes by key inside its own
 * transaction, and DeleteWhereData deletes by any condition. Queries take where text or a MyQuery,
 * and paging goes to the inherited FastPageInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SB_DBUtility;
using SB_Model;

namespace SB_DAL
{
	public class N47_DeliveryNoteDetails_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			// Matches columnName by string value, case-sensitive; e.g. GetParam("dnd_dnid", id)
			// gives @dnd_dnid as UniqueIdentifier.
			SqlParameter param=null;
			if (dnd_id == columnName)
			{
			param = dnd_idParam(value);
			}
			else if (dnd_dnid == columnName)
			{
			param = dnd_dnidParam(value);
			}
			else if (dnd_index == columnName)
			{
			param = dnd_indexParam(value);
			}
			else if (dnd_pid == columnName)
			{
			param = dnd_pidParam(value);
			}
			else if (dnd_spe == columnName)
			{
			param = dnd_speParam(value);
			}
			else if (dnd_unit == columnName)
			{
			param = dnd_unitParam(value);
			}
			else if (dnd_quantity == columnName)
			{
			param = dnd_quantityParam(value);
			}
			else if (dnd_unitPrice == columnName)
			{
			param = dnd_unitPriceParam(value);
			}

			else
			{
				// Names not listed above throw rather than yield null.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each factory names its parameter @ plus its column and sets SourceColumn to that column;
		/// Guid columns use size 16, the byte size of a Guid.
		/// </summary>
		private SqlParameter dnd_idParam(object value) { return new SqlParameter("@dnd_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = dnd_id, Value = value }; }

		private SqlParameter dnd_dnidParam(object value) { return new SqlParameter("@dnd_dnid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = dnd_dnid, Value = value }; }

		private SqlParameter dnd_indexParam(object value) { return new SqlParameter("@dnd_index", SqlDbType.Int, 4) { SourceColumn = dnd_index, Value = value }; }

		private SqlParameter dnd_pidParam(object value) { return new SqlParameter("@dnd_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = dnd_pid, Value = value }; }

		/// <summary>
		/// dnd_spe allows 100 characters and dnd_unit allows 50.
		/// </summary>
		private SqlParameter dnd_speParam(object value) { return new SqlParameter("@dnd_spe", SqlDbType.NVarChar, 100) { SourceColumn = dnd_spe, Value = value }; }

		private SqlParameter dnd_unitParam(object value) { return new SqlParameter("@dnd_unit", SqlDbType.NVarChar, 50) { SourceColumn = dnd_unit, Value = value }; }

		/// <summary>
		/// Quantity is a plain int, and neither Add nor Update maps it to NULL.
		/// </summary>
		private SqlParameter dnd_quantityParam(object value) { return new SqlParameter("@dnd_quantity", SqlDbType.Int, 4) { SourceColumn = dnd_quantity, Value = value }; }

		/// <summary>
		/// Sent as decimal(18,2); the model value goes through with no DBNull mapping.
		/// </summary>
		private SqlParameter dnd_unitPriceParam(object value) { return new SqlParameter("@dnd_unitPrice", SqlDbType.Decimal) { SourceColumn = dnd_unitPrice, Precision = 18, Scale = 2, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_DeliveryNoteDetails 涉及到的字段

		public string[] columns = new string[] {
			dnd_dnid,
			dnd_pid,
			dnd_spe,
			dnd_unit,
			dnd_quantity,
			dnd_unitPrice
		};
		/// <summary>
		/// These are public, writable statics shared by all instances, and the SQL builders read
		/// them on each call.
		/// </summary>
		public static string TableName = "N47_DeliveryNoteDetails";
		public static string dnd_id = "dnd_id";
		public static string dnd_dnid = "dnd_dnid";
		public static string dnd_index = "dnd_index";
		public static string dnd_pid = "dnd_pid";
		public static string dnd_spe = "dnd_spe";
		public static string dnd_unit = "dnd_unit";
		public static string dnd_quantity = "dnd_quantity";
		public static string dnd_unitPrice = "dnd_unitPrice";

		#endregion 数据库表 N47_DeliveryNoteDetails 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_DeliveryNoteDetails数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_DeliveryNoteDetails_Model model, SqlTransaction tran)
		{
			// Builds insert into N47_DeliveryNoteDetails(dnd_id,dnd_dnid,...,dnd_unitPrice) values
			// (@dnd_id,@dnd_dnid,...,@dnd_unitPrice).
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", dnd_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", dnd_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Parameters bind by name, not position. Guid.Empty becomes NULL for dnd_id, dnd_dnid
			// and dnd_pid, while text, quantity and price go in as given.
			SqlParameter[] param = {
									dnd_idParam(model.dnd_id==Guid.Empty?Convert.DBNull:model.dnd_id)

									,dnd_dnidParam(model.dnd_dnid==Guid.Empty?Convert.DBNull:model.dnd_dnid)

									,dnd_pidParam(model.dnd_pid==Guid.Empty?Convert.DBNull:model.dnd_pid)

									,dnd_speParam(model.dnd_spe)

									,dnd_unitParam(model.dnd_unit)

									,dnd_quantityParam(model.dnd_quantity)

									,dnd_unitPriceParam(model.dnd_unitPrice)

									};
			int result = 0;
			// A given transaction is joined; otherwise the command runs against
			// WebConnection.ConnectionString.
			if (tran != null)
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			// True only when a row was inserted.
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
		public bool Update(N47_DeliveryNoteDetails_Model model, SqlTransaction tran)
		{
			StringBuilder sqlStr = new StringBuilder();
			// Yields update N47_DeliveryNoteDetails set  dnd_dnid = @dnd_dnid , ... where
			// dnd_id=@dnd_id, so dnd_id and dnd_index stay unchanged.
			sqlStr.Append(string.Format("update {0} set ", TableName));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format(" {0} = @{0} ", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(" where dnd_id=@dnd_id  ");

			// Uses the same parameter set as Add. A Guid.Empty dnd_id turns the key into NULL,
			// which matches no row under the default ANSI_NULLS setting, so Update returns false.
			SqlParameter[] param = {
									dnd_idParam(model.dnd_id==Guid.Empty?Convert.DBNull:model.dnd_id)

									,dnd_dnidParam(model.dnd_dnid==Guid.Empty?Convert.DBNull:model.dnd_dnid)

									,dnd_pidParam(model.dnd_pid==Guid.Empty?Convert.DBNull:model.dnd_pid)

									,dnd_speParam(model.dnd_spe)

									,dnd_unitParam(model.dnd_unit)

									,dnd_quantityParam(model.dnd_quantity)

									,dnd_unitPriceParam(model.dnd_unitPrice)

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
			// False means no row had that dnd_id.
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
			// Runs without a transaction.
			return DeleteItem(key, null);
		}

		/// <summary>
		/// 删除一条款数据
		/// </summary>
		/// <param name="key">传入对应的主键对象</param>
		/// <returns></returns>
		public bool DeleteItem(Guid key, SqlTransaction tran)
		{
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", dnd_id));
			// The key is passed unchanged, without the Guid.Empty-to-NULL mapping used by Add and
			// Update.
			SqlParameter param = dnd_idParam(key);
			int result = 0;
			if (tran != null)
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			// A missing key gives false, not an exception.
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
			// Deletes each key on one connection and transaction and returns the number of rows
			// removed; e.g. keys a, b and c with b absent returns 2. An empty array returns 0.
			int result = 0;
			using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					foreach (var item in keys)
					{
						// A malformed key throws FormatException from new Guid, and the catch
						// rolls back the earlier deletes.
						if (DeleteItem(new Guid(item), tran))
						{
							result++;
						}
					}
					tran.Commit();
				}
				catch (Exception ex)
				{
					try
					{
						// Rollback failures are swallowed, so the original exception is the one
						// rethrown.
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
			// Deletes every row matching where and returns the count, which is 0 when none match;
			// e.g. "dnd_dnid=@dnd_dnid" with GetParam(dnd_dnid, id) removes every row with that
			// dnd_dnid. where must be non-empty, because Where is always emitted.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0} ", where));
			int result = 0;
			// The null test is written the other way round from Add's, but the rule is the same: a
			// transaction is joined when one is given.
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
			StringBuilder sqlStr = new StringBuilder();
			// Selects dnd_id, the entries of columns and dnd_index from the table under the given
			// condition.
			sqlStr.Append(string.Format(" Select {0},{1}", dnd_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", dnd_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
			// where goes in as written and must be non-empty (1=1 for all rows); commandParameters
			// supply its @names.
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
			// Passes MyQuery's column, from, where and order pieces, with dnd_id as the key and
			// TableName, to the inherited FastPageInfo, which sets count.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), dnd_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// The outer select yields 1 only if the inner select finds a match. Otherwise there is
			// no row, a null result and false.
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
			// The SQL and its parameters come wholly from MyQuery.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
