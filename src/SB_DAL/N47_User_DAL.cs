/*
 * Turns N47_User_Model objects and caller-supplied conditions into SQL Server commands against the
 * N47_User table. The statement text is built from the static column-name fields and the columns
 * array, and each value is wrapped by a typed private parameter factory before SQLServerHelper
 * runs the command. Add, Update and DeleteItem use the caller's SqlTransaction when one is given
 * and otherwise a new connection from WebConnection.ConnectionString, while every read method
 * opens its own connection. DeleteList runs every key through DeleteItem inside one transaction.
 * UpdateSystemAdmin rewrites the login fields of a single fixed user row.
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
	public class N47_User_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			// Matches columnName against the twelve static name fields by exact, case-sensitive
			// equality. For example, "u_role" yields an @u_role Int parameter of size 4, and any
			// unmatched name reaches the exception. u_index is accepted even though Add and Update
			// never write it.
			SqlParameter param=null;
			if (u_id == columnName)
			{
			param = u_idParam(value);
			}
			else if (u_name == columnName)
			{
			param = u_nameParam(value);
			}
			else if (u_sex == columnName)
			{
			param = u_sexParam(value);
			}
			else if (u_user == columnName)
			{
			param = u_userParam(value);
			}
			else if (u_pass == columnName)
			{
			param = u_passParam(value);
			}
			else if (u_isLogin == columnName)
			{
			param = u_isLoginParam(value);
			}
			else if (u_isAdmin == columnName)
			{
			param = u_isAdminParam(value);
			}
			else if (u_index == columnName)
			{
			param = u_indexParam(value);
			}
			else if (u_cdate == columnName)
			{
			param = u_cdateParam(value);
			}
			else if (u_role == columnName)
			{
			param = u_roleParam(value);
			}
			else if (u_pys == columnName)
			{
			param = u_pysParam(value);
			}
			else if (u_note == columnName)
			{
			param = u_noteParam(value);
			}

			else
			{
				// Unknown names throw instead of returning null, so callers never receive a
				// missing parameter.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		private SqlParameter u_idParam(object value) { return new SqlParameter("@u_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = u_id, Value = value }; }

		/// <summary>
		/// The NVarChar sizes cap the characters sent: u_sex 2; u_name, u_user and u_pys 50; u_pass
		/// 100; and u_note 500.
		/// </summary>
		private SqlParameter u_nameParam(object value) { return new SqlParameter("@u_name", SqlDbType.NVarChar, 50) { SourceColumn = u_name, Value = value }; }

		private SqlParameter u_sexParam(object value) { return new SqlParameter("@u_sex", SqlDbType.NVarChar, 2) { SourceColumn = u_sex, Value = value }; }

		private SqlParameter u_userParam(object value) { return new SqlParameter("@u_user", SqlDbType.NVarChar, 50) { SourceColumn = u_user, Value = value }; }

		private SqlParameter u_passParam(object value) { return new SqlParameter("@u_pass", SqlDbType.NVarChar, 100) { SourceColumn = u_pass, Value = value }; }

		private SqlParameter u_isLoginParam(object value) { return new SqlParameter("@u_isLogin", SqlDbType.Bit, 1) { SourceColumn = u_isLogin, Value = value }; }

		private SqlParameter u_isAdminParam(object value) { return new SqlParameter("@u_isAdmin", SqlDbType.Bit, 1) { SourceColumn = u_isAdmin, Value = value }; }

		/// <summary>
		/// The u_index factory is reached only through GetParam; no insert or update below builds
		/// it.
		/// </summary>
		private SqlParameter u_indexParam(object value) { return new SqlParameter("@u_index", SqlDbType.Int, 4) { SourceColumn = u_index, Value = value }; }

		private SqlParameter u_cdateParam(object value) { return new SqlParameter("@u_cdate", SqlDbType.DateTime) { SourceColumn = u_cdate, Value = value }; }

		private SqlParameter u_roleParam(object value) { return new SqlParameter("@u_role", SqlDbType.Int, 4) { SourceColumn = u_role, Value = value }; }

		private SqlParameter u_pysParam(object value) { return new SqlParameter("@u_pys", SqlDbType.NVarChar, 50) { SourceColumn = u_pys, Value = value }; }

		private SqlParameter u_noteParam(object value) { return new SqlParameter("@u_note", SqlDbType.NVarChar, 500) { SourceColumn = u_note, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_User 涉及到的字段

		/// <summary>
		/// Holds the writable columns in statement order. u_id is left out because Add and Update
		/// place it separately, and u_index is left out, so it is only read. Values bind by
		/// parameter name, so the order here shapes only the SQL text.
		/// </summary>
		public string[] columns = new string[] {
			u_name,
			u_sex,
			u_user,
			u_pass,
			u_isLogin,
			u_isAdmin,
			u_cdate,
			u_role,
			u_pys,
			u_note
		};
		/// <summary>
		/// These public static names are spliced into the generated statements below;
		/// UpdateSystemAdmin alone writes its table and column names literally.
		/// </summary>
		public static string TableName = "N47_User";
		public static string u_id = "u_id";
		public static string u_name = "u_name";
		public static string u_sex = "u_sex";
		public static string u_user = "u_user";
		public static string u_pass = "u_pass";
		public static string u_isLogin = "u_isLogin";
		public static string u_isAdmin = "u_isAdmin";
		public static string u_index = "u_index";
		public static string u_cdate = "u_cdate";
		public static string u_role = "u_role";
		public static string u_pys = "u_pys";
		public static string u_note = "u_note";

		#endregion 数据库表 N47_User 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_User数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_User_Model model, SqlTransaction tran)
		{
			// Builds insert into N47_User(u_id,u_name,...,u_note) values
			// (@u_id,@u_name,...,@u_note), with eleven columns and eleven placeholders in matching
			// order.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", u_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", u_id));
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
			// Only u_id and u_cdate get the unset-to-DBNull mapping for Guid.Empty and
			// DateTime.MinValue. The string, flag and number fields pass through exactly as the
			// model holds them.
			SqlParameter[] param = {
									u_idParam(model.u_id==Guid.Empty?Convert.DBNull:model.u_id)

									,u_nameParam(model.u_name)

									,u_sexParam(model.u_sex)

									,u_userParam(model.u_user)

									,u_passParam(model.u_pass)

									,u_isLoginParam(model.u_isLogin)

									,u_isAdminParam(model.u_isAdmin)

									,u_cdateParam(model.u_cdate==DateTime.MinValue?Convert.DBNull:model.u_cdate)

									,u_roleParam(model.u_role)

									,u_pysParam(model.u_pys)

									,u_noteParam(model.u_note)

									};
			int result = 0;
			// With a transaction, the insert joins the caller's unit of work and is committed or
			// rolled back by the caller; without one, it runs on its own connection.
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
		public bool Update(N47_User_Model model, SqlTransaction tran)
		{
			// Rewrites all ten writable columns in one statement keyed by where u_id=@u_id. The
			// model must therefore carry every current value, including u_pass, or the stored one
			// is replaced.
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
			sqlStr.Append(" where u_id=@u_id  ");

			// An empty u_id becomes DBNull, which matches no row under u_id=@u_id, so Update
			// returns false.
			SqlParameter[] param = {
									u_idParam(model.u_id==Guid.Empty?Convert.DBNull:model.u_id)

									,u_nameParam(model.u_name)

									,u_sexParam(model.u_sex)

									,u_userParam(model.u_user)

									,u_passParam(model.u_pass)

									,u_isLoginParam(model.u_isLogin)

									,u_isAdminParam(model.u_isAdmin)

									,u_cdateParam(model.u_cdate==DateTime.MinValue?Convert.DBNull:model.u_cdate)

									,u_roleParam(model.u_role)

									,u_pysParam(model.u_pys)

									,u_noteParam(model.u_note)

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
			// false means no row had that u_id.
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
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", u_id));
			// The key is sent as given, without the Empty-to-DBNull mapping used by Add and
			// Update, so Guid.Empty is matched literally.
			SqlParameter param = u_idParam(key);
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
			// All deletes share one connection and transaction, and result counts only keys that
			// matched a row. A key that is not a Guid string makes new Guid throw, which rolls
			// back every delete done so far and rethrows.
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
		/// 按指定条件查询表数据
		/// </summary>
		/// <param name="where"></param>
		/// <param name="commandParameters"></param>
		/// <returns></returns>
		public DataTable GetWhereData(string where, params SqlParameter[] commandParameters)
		{
			// There is no transaction overload here, so the select always runs on its own
			// connection. It returns u_id, the ten writable columns and u_index, with where
			// inserted verbatim and its placeholders matched by commandParameters.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format(" Select {0},{1}", u_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", u_index));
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
			// Passes u_id as the key column and TableName, together with the column, from, where
			// and order fragments and the parameters from query. count is filled by FastPageInfo.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), u_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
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
			// MyQuery supplies both the SQL text and its parameters; only the connection string
			// comes from this class.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}

		/// <summary>
		/// 更新系统管账户
		/// </summary>
		/// <returns></returns>
		public bool UpdateSystemAdmin(string userName,string password)
		{
			// The where clause fixes one literal u_id in the SQL text, so at most that single row
			// changes, and only its u_user and u_pass columns are set.
			string sql = string.Format(@"Update N47_User Set u_user=@u_user,u_pass=@u_pass Where u_id='9362790c-724c-440c-815d-68004aab9fa6' ");
			// These parameters are built directly with no Size, unlike u_userParam and
			// u_passParam, so their length follows the value passed.
			SqlParameter param1 = new SqlParameter("@u_user", SqlDbType.NVarChar);
			param1.Value = userName;
			SqlParameter param2 = new SqlParameter("@u_pass", SqlDbType.NVarChar);
			param2.Value = password;
			// Returns false when no row carries that fixed u_id.
			if (SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sql, param1, param2) <= 0)
			{
				return false;
			}
			return true;
		}
	}
}
