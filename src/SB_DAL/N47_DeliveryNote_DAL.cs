/*
 * Reads and writes rows of table N47_DeliveryNote through SQLServerHelper. Static strings name the
 * table and its columns, and columns lists the seven columns that Add and Update write. Per-column
 * factories build typed SqlParameters, which GetParam finds by name. Writes use a caller's
 * transaction or WebConnection.ConnectionString, and DeleteList removes several keys inside one
 * transaction. Queries take where text or a MyQuery, and paging goes to the inherited
 * FastPageInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SB_DBUtility;
using SB_Model;

namespace SB_DAL
{
	public class N47_DeliveryNote_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			// Matches columnName by value, case-sensitive; e.g. GetParam("dn_number", "A1") gives
			// @dn_number as NVarChar(50) holding "A1".
			SqlParameter param=null;
			if (dn_id == columnName)
			{
			param = dn_idParam(value);
			}
			else if (dn_number == columnName)
			{
			param = dn_numberParam(value);
			}
			else if (dn_index == columnName)
			{
			param = dn_indexParam(value);
			}
			else if (dn_customer == columnName)
			{
			param = dn_customerParam(value);
			}
			else if (dn_address == columnName)
			{
			param = dn_addressParam(value);
			}
			else if (dn_delivery == columnName)
			{
			param = dn_deliveryParam(value);
			}
			else if (dn_date == columnName)
			{
			param = dn_dateParam(value);
			}
			else if (dn_uid == columnName)
			{
			param = dn_uidParam(value);
			}
			else if (dn_note == columnName)
			{
			param = dn_noteParam(value);
			}

			else
			{
				// Names not listed above throw rather than return null.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each factory names its parameter @ plus its column and sets SourceColumn; dn_id,
		/// dn_customer and dn_uid are Guids of size 16.
		/// </summary>
		private SqlParameter dn_idParam(object value) { return new SqlParameter("@dn_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = dn_id, Value = value }; }

		private SqlParameter dn_numberParam(object value) { return new SqlParameter("@dn_number", SqlDbType.NVarChar, 50) { SourceColumn = dn_number, Value = value }; }

		private SqlParameter dn_indexParam(object value) { return new SqlParameter("@dn_index", SqlDbType.Int, 4) { SourceColumn = dn_index, Value = value }; }

		private SqlParameter dn_customerParam(object value) { return new SqlParameter("@dn_customer", SqlDbType.UniqueIdentifier, 16) { SourceColumn = dn_customer, Value = value }; }

		/// <summary>
		/// dn_address allows 100 characters, and the other text columns allow 50.
		/// </summary>
		private SqlParameter dn_addressParam(object value) { return new SqlParameter("@dn_address", SqlDbType.NVarChar, 100) { SourceColumn = dn_address, Value = value }; }

		private SqlParameter dn_deliveryParam(object value) { return new SqlParameter("@dn_delivery", SqlDbType.NVarChar, 50) { SourceColumn = dn_delivery, Value = value }; }

		/// <summary>
		/// DateTime has no size. Add and Update replace DateTime.MinValue with DBNull, because that
		/// value lies before the earliest date SQL Server datetime can hold.
		/// </summary>
		private SqlParameter dn_dateParam(object value) { return new SqlParameter("@dn_date", SqlDbType.DateTime) { SourceColumn = dn_date, Value = value }; }

		private SqlParameter dn_uidParam(object value) { return new SqlParameter("@dn_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = dn_uid, Value = value }; }

		private SqlParameter dn_noteParam(object value) { return new SqlParameter("@dn_note", SqlDbType.NVarChar, 50) { SourceColumn = dn_note, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_DeliveryNote 涉及到的字段

		public string[] columns = new string[] {
			dn_number,
			dn_customer,
			dn_address,
			dn_delivery,
			dn_date,
			dn_uid,
			dn_note
		};
		/// <summary>
		/// These are public, writable statics shared by all instances, and the SQL builders read
		/// them on each call.
		/// </summary>
		public static string TableName = "N47_DeliveryNote";
		public static string dn_id = "dn_id";
		public static string dn_number = "dn_number";
		public static string dn_index = "dn_index";
		public static string dn_customer = "dn_customer";
		public static string dn_address = "dn_address";
		public static string dn_delivery = "dn_delivery";
		public static string dn_date = "dn_date";
		public static string dn_uid = "dn_uid";
		public static string dn_note = "dn_note";

		#endregion 数据库表 N47_DeliveryNote 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_DeliveryNote数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_DeliveryNote_Model model, SqlTransaction tran)
		{
			StringBuilder sqlStr = new StringBuilder();
			// Builds insert into N47_DeliveryNote(dn_id,dn_number,...,dn_note) values
			// (@dn_id,@dn_number,...,@dn_note).
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", dn_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", dn_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Parameters bind by name. Guid.Empty becomes NULL for dn_id, dn_customer and dn_uid,
			// as does DateTime.MinValue for dn_date, while text goes in as given.
			SqlParameter[] param = {
									dn_idParam(model.dn_id==Guid.Empty?Convert.DBNull:model.dn_id)

									,dn_numberParam(model.dn_number)

									,dn_customerParam(model.dn_customer==Guid.Empty?Convert.DBNull:model.dn_customer)

									,dn_addressParam(model.dn_address)

									,dn_deliveryParam(model.dn_delivery)

									,dn_dateParam(model.dn_date==DateTime.MinValue?Convert.DBNull:model.dn_date)

									,dn_uidParam(model.dn_uid==Guid.Empty?Convert.DBNull:model.dn_uid)

									,dn_noteParam(model.dn_note)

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
		public bool Update(N47_DeliveryNote_Model model, SqlTransaction tran)
		{
			StringBuilder sqlStr = new StringBuilder();
			// Yields update N47_DeliveryNote set  dn_number = @dn_number , ... where dn_id=@dn_id,
			// so dn_id and dn_index stay unchanged.
			sqlStr.Append(string.Format("update {0} set ", TableName));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format(" {0} = @{0} ", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(" where dn_id=@dn_id  ");

			// Uses the same parameter set as Add. A Guid.Empty dn_id becomes NULL, which matches
			// no row under the default ANSI_NULLS setting, so Update returns false.
			SqlParameter[] param = {
									dn_idParam(model.dn_id==Guid.Empty?Convert.DBNull:model.dn_id)

									,dn_numberParam(model.dn_number)

									,dn_customerParam(model.dn_customer==Guid.Empty?Convert.DBNull:model.dn_customer)

									,dn_addressParam(model.dn_address)

									,dn_deliveryParam(model.dn_delivery)

									,dn_dateParam(model.dn_date==DateTime.MinValue?Convert.DBNull:model.dn_date)

									,dn_uidParam(model.dn_uid==Guid.Empty?Convert.DBNull:model.dn_uid)

									,dn_noteParam(model.dn_note)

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
			// False means no row had that dn_id.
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
			sqlStr.Append(string.Format(" where {0}=@{0} ", dn_id));
			// The key goes in unchanged, without the Guid.Empty-to-NULL mapping of Add and Update.
			SqlParameter param = dn_idParam(key);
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
			// removed; e.g. two keys that are both found return 2, and an empty array returns 0.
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
						// rolls back the deletes already made.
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
						// Rollback failures are ignored, so the original exception is the one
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
		/// 按指定条件查询表数据
		/// </summary>
		/// <param name="where"></param>
		/// <param name="commandParameters"></param>
		/// <returns></returns>
		public DataTable GetWhereData(string where, params SqlParameter[] commandParameters)
		{
			StringBuilder sqlStr = new StringBuilder();
			// Selects dn_id, the entries of columns and dn_index, e.g. Select
			// dn_id,dn_number,...,dn_note,dn_index From N47_DeliveryNote.
			sqlStr.Append(string.Format(" Select {0},{1}", dn_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", dn_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
			// where goes in as written and must be non-empty (1=1 for all rows), because Where is
			// always emitted; commandParameters supply its @names.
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
			// Passes MyQuery's column, from, where and order pieces, with dn_id as the key and
			// TableName, to the inherited FastPageInfo, which sets count.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), dn_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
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
