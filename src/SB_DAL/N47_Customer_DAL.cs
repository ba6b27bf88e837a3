/*
 * Reads and writes rows of table N47_Customer through SQLServerHelper. Static strings name the
 * table and its columns, and columns lists what Add and Update write. One private factory per
 * column builds a typed SqlParameter, which GetParam finds by name. Writes use the caller's
 * transaction when one is given and otherwise WebConnection.ConnectionString, while DeleteList
 * wraps its deletes in a transaction of its own. Queries take where text or a MyQuery, and paging
 * goes to the inherited FastPageInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SB_DBUtility;
using SB_Model;

namespace SB_DAL
{
	public class N47_Customer_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			// Matches columnName by string value, case-sensitive; e.g. GetParam("c_tel", "123")
			// gives @c_tel as NVarChar(50) holding "123".
			SqlParameter param=null;
			if (c_id == columnName)
			{
			param = c_idParam(value);
			}
			else if (c_name == columnName)
			{
			param = c_nameParam(value);
			}
			else if (c_linkman == columnName)
			{
			param = c_linkmanParam(value);
			}
			else if (c_tel == columnName)
			{
			param = c_telParam(value);
			}
			else if (c_qq == columnName)
			{
			param = c_qqParam(value);
			}
			else if (c_contact == columnName)
			{
			param = c_contactParam(value);
			}
			else if (c_address == columnName)
			{
			param = c_addressParam(value);
			}
			else if (c_note == columnName)
			{
			param = c_noteParam(value);
			}
			else if (c_udate == columnName)
			{
			param = c_udateParam(value);
			}
			else if (c_index == columnName)
			{
			param = c_indexParam(value);
			}

			else
			{
				// Unknown names throw, so a caller never gets a null parameter back.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each factory names its parameter @ plus its column and sets SourceColumn to that column;
		/// 16 is the byte size of a Guid.
		/// </summary>
		private SqlParameter c_idParam(object value) { return new SqlParameter("@c_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = c_id, Value = value }; }

		private SqlParameter c_nameParam(object value) { return new SqlParameter("@c_name", SqlDbType.NVarChar, 50) { SourceColumn = c_name, Value = value }; }

		private SqlParameter c_linkmanParam(object value) { return new SqlParameter("@c_linkman", SqlDbType.NVarChar, 50) { SourceColumn = c_linkman, Value = value }; }

		private SqlParameter c_telParam(object value) { return new SqlParameter("@c_tel", SqlDbType.NVarChar, 50) { SourceColumn = c_tel, Value = value }; }

		private SqlParameter c_qqParam(object value) { return new SqlParameter("@c_qq", SqlDbType.NVarChar, 50) { SourceColumn = c_qq, Value = value }; }

		private SqlParameter c_contactParam(object value) { return new SqlParameter("@c_contact", SqlDbType.NVarChar, 50) { SourceColumn = c_contact, Value = value }; }

		/// <summary>
		/// c_address allows 100 characters, and the other text columns here allow 50.
		/// </summary>
		private SqlParameter c_addressParam(object value) { return new SqlParameter("@c_address", SqlDbType.NVarChar, 100) { SourceColumn = c_address, Value = value }; }

		private SqlParameter c_noteParam(object value) { return new SqlParameter("@c_note", SqlDbType.NVarChar, 50) { SourceColumn = c_note, Value = value }; }

		/// <summary>
		/// Add and Update send DBNull instead of DateTime.MinValue, because that value lies before
		/// the earliest date SQL Server datetime can hold.
		/// </summary>
		private SqlParameter c_udateParam(object value) { return new SqlParameter("@c_udate", SqlDbType.DateTime) { SourceColumn = c_udate, Value = value }; }

		/// <summary>
		/// Only GetParam uses this factory; Add and Update never write c_index.
		/// </summary>
		private SqlParameter c_indexParam(object value) { return new SqlParameter("@c_index", SqlDbType.Int, 4) { SourceColumn = c_index, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_Customer 涉及到的字段

		public string[] columns = new string[] {
			c_name,
			c_linkman,
			c_tel,
			c_qq,
			c_contact,
			c_address,
			c_note,
			c_udate
		};
		/// <summary>
		/// These are public, writable statics shared by all instances, and the SQL builders read
		/// them on each call.
		/// </summary>
		public static string TableName = "N47_Customer";
		public static string c_id = "c_id";
		public static string c_name = "c_name";
		public static string c_linkman = "c_linkman";
		public static string c_tel = "c_tel";
		public static string c_qq = "c_qq";
		public static string c_contact = "c_contact";
		public static string c_address = "c_address";
		public static string c_note = "c_note";
		public static string c_udate = "c_udate";
		public static string c_index = "c_index";

		#endregion 数据库表 N47_Customer 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_Customer数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_Customer_Model model, SqlTransaction tran)
		{
			// Builds insert into N47_Customer(c_id,c_name,...,c_udate) values
			// (@c_id,@c_name,...,@c_udate) with no trailing comma.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", c_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", c_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Parameters bind by name, so their order need not follow columns. Guid.Empty for c_id
			// and DateTime.MinValue for c_udate are sent as NULL.
			SqlParameter[] param = {
									c_idParam(model.c_id==Guid.Empty?Convert.DBNull:model.c_id)

									,c_nameParam(model.c_name)

									,c_linkmanParam(model.c_linkman)

									,c_telParam(model.c_tel)

									,c_qqParam(model.c_qq)

									,c_contactParam(model.c_contact)

									,c_addressParam(model.c_address)

									,c_noteParam(model.c_note)

									,c_udateParam(model.c_udate==DateTime.MinValue?Convert.DBNull:model.c_udate)

									};
			int result = 0;
			// With a transaction the command joins it; without one it runs against
			// WebConnection.ConnectionString.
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
		public bool Update(N47_Customer_Model model, SqlTransaction tran)
		{
			// Produces update N47_Customer set  c_name = @c_name , ... , c_udate = @c_udate  where
			// c_id=@c_id, so c_id and c_index never change.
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
			sqlStr.Append(" where c_id=@c_id  ");

			// If c_id is Guid.Empty, the key becomes NULL. Under the default ANSI_NULLS setting,
			// c_id=NULL matches no row, so Update returns false.
			SqlParameter[] param = {
									c_idParam(model.c_id==Guid.Empty?Convert.DBNull:model.c_id)

									,c_nameParam(model.c_name)

									,c_linkmanParam(model.c_linkman)

									,c_telParam(model.c_tel)

									,c_qqParam(model.c_qq)

									,c_contactParam(model.c_contact)

									,c_addressParam(model.c_address)

									,c_noteParam(model.c_note)

									,c_udateParam(model.c_udate==DateTime.MinValue?Convert.DBNull:model.c_udate)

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
			// False just means no row had that c_id.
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
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", c_id));
			// Unlike in Add and Update, the key is passed unchanged, with no mapping of Guid.Empty
			// to NULL.
			SqlParameter param = c_idParam(key);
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
			// removed; e.g. three keys with one not found returns 2. An empty array returns 0.
			int result = 0;
			using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					foreach (var item in keys)
					{
						// A malformed key makes new Guid throw FormatException, and the catch then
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
						// A failed rollback is ignored, so the exception that is rethrown is the
						// original one.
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
			// Selects c_id, the names in columns and then c_index, e.g. Select
			// c_id,c_name,...,c_udate,c_index From N47_Customer.
			sqlStr.Append(string.Format(" Select {0},{1}", c_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", c_index));
			sqlStr.Append(string.Format(" From {0} ", TableName));
			// where goes into the SQL as written. It must be a non-empty condition, such as 1=1
			// for every row, because Where is always emitted. commandParameters supply any @names
			// it uses.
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
			// Passes MyQuery's column, from, where and order pieces, with c_id as the key and
			// TableName, to the inherited FastPageInfo, which sets count.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), c_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// The outer select yields a row holding 1 only when the inner select finds a match. No
			// row means a null result and so false.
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
			// Runs the SQL that MyQuery builds itself; TableName and columns play no part.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
