/*
 * Reads and writes rows of the N47_PrintForm table using SQL text built from the column-name
 * constants declared below. Each column has a private factory that builds a typed SqlParameter,
 * and GetParam picks one by name so callers can bind values for their own where clauses. Add,
 * Update and DeleteItem share one pattern: build the statement, bind the parameters, then run it
 * in the caller's transaction if one is given, or on a new connection from
 * WebConnection.ConnectionString if not. Each reports success when at least one row is affected.
 * Reads either append a condition the caller supplies or pass a MyQuery's pieces to the inherited
 * paging routine.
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
	/// Inherits FastPageInfo from SqlPagingHandler, which PageingQuery uses; every other statement
	/// goes through SQLServerHelper.
	/// </summary>
	public class N47_PrintForm_DAL : SB_DBUtility.SqlPagingHandler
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
			// Names are compared with ordinal, case-sensitive string equality, so "PF_ID" matches
			// nothing and throws below. For example GetParam("pf_money", 12.5m) returns @pf_money,
			// typed decimal with precision 18 and scale 2 and SourceColumn pf_money.
			if (pf_id == columnName)
			{
			param = pf_idParam(value);
			}
			else if (pf_pid == columnName)
			{
			param = pf_pidParam(value);
			}
			else if (pf_index == columnName)
			{
			param = pf_indexParam(value);
			}
			else if (pf_number == columnName)
			{
			param = pf_numberParam(value);
			}
			else if (pf_name == columnName)
			{
			param = pf_nameParam(value);
			}
			else if (pf_size == columnName)
			{
			param = pf_sizeParam(value);
			}
			else if (pf_amount == columnName)
			{
			param = pf_amountParam(value);
			}
			else if (pf_sumAmout == columnName)
			{
			param = pf_sumAmoutParam(value);
			}
			else if (pf_cover == columnName)
			{
			param = pf_coverParam(value);
			}
			else if (pf_insidePages == columnName)
			{
			param = pf_insidePagesParam(value);
			}
			else if (pf_other == columnName)
			{
			param = pf_otherParam(value);
			}
			else if (pf_bindingStyle == columnName)
			{
			param = pf_bindingStyleParam(value);
			}
			else if (pf_delivery == columnName)
			{
			param = pf_deliveryParam(value);
			}
			else if (pf_deliveryMode == columnName)
			{
			param = pf_deliveryModeParam(value);
			}
			else if (pf_note == columnName)
			{
			param = pf_noteParam(value);
			}
			else if (pf_cdate == columnName)
			{
			param = pf_cdateParam(value);
			}
			else if (pf_money == columnName)
			{
			param = pf_moneyParam(value);
			}
			else if (pf_moneyP == columnName)
			{
			param = pf_moneyPParam(value);
			}
			else if (pf_ProcessingCompany == columnName)
			{
			param = pf_ProcessingCompanyParam(value);
			}

			else
			{
				// Any name not equal to one of the column constants, null included, ends here
				// instead of returning a null parameter.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Each factory names its parameter "@" plus the column constant, so it binds by name to
		/// the placeholders that Add, Update and DeleteItem write. The value is passed through
		/// unchanged, so callers must turn empty Guids and dates into DBNull themselves.
		/// </summary>
		private SqlParameter pf_idParam(object value) { return new SqlParameter("@pf_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = pf_id, Value = value }; }

		private SqlParameter pf_pidParam(object value) { return new SqlParameter("@pf_pid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = pf_pid, Value = value }; }

		private SqlParameter pf_indexParam(object value) { return new SqlParameter("@pf_index", SqlDbType.Int, 4) { SourceColumn = pf_index, Value = value }; }

		private SqlParameter pf_numberParam(object value) { return new SqlParameter("@pf_number", SqlDbType.NVarChar, 50) { SourceColumn = pf_number, Value = value }; }

		private SqlParameter pf_nameParam(object value) { return new SqlParameter("@pf_name", SqlDbType.NVarChar, 50) { SourceColumn = pf_name, Value = value }; }

		private SqlParameter pf_sizeParam(object value) { return new SqlParameter("@pf_size", SqlDbType.NVarChar, 50) { SourceColumn = pf_size, Value = value }; }

		private SqlParameter pf_amountParam(object value) { return new SqlParameter("@pf_amount", SqlDbType.NVarChar, 50) { SourceColumn = pf_amount, Value = value }; }

		private SqlParameter pf_sumAmoutParam(object value) { return new SqlParameter("@pf_sumAmout", SqlDbType.NVarChar, 50) { SourceColumn = pf_sumAmout, Value = value }; }

		private SqlParameter pf_coverParam(object value) { return new SqlParameter("@pf_cover", SqlDbType.NVarChar, 50) { SourceColumn = pf_cover, Value = value }; }

		private SqlParameter pf_insidePagesParam(object value) { return new SqlParameter("@pf_insidePages", SqlDbType.NVarChar, 50) { SourceColumn = pf_insidePages, Value = value }; }

		private SqlParameter pf_otherParam(object value) { return new SqlParameter("@pf_other", SqlDbType.NVarChar, 50) { SourceColumn = pf_other, Value = value }; }

		private SqlParameter pf_bindingStyleParam(object value) { return new SqlParameter("@pf_bindingStyle", SqlDbType.NVarChar, 50) { SourceColumn = pf_bindingStyle, Value = value }; }

		private SqlParameter pf_deliveryParam(object value) { return new SqlParameter("@pf_delivery", SqlDbType.NVarChar, 50) { SourceColumn = pf_delivery, Value = value }; }

		private SqlParameter pf_deliveryModeParam(object value) { return new SqlParameter("@pf_deliveryMode", SqlDbType.NVarChar, 50) { SourceColumn = pf_deliveryMode, Value = value }; }

		/// <summary>
		/// The note is NText with no size set, unlike the text columns above, which are
		/// NVarChar(50).
		/// </summary>
		private SqlParameter pf_noteParam(object value) { return new SqlParameter("@pf_note", SqlDbType.NText) { SourceColumn = pf_note, Value = value }; }

		private SqlParameter pf_cdateParam(object value) { return new SqlParameter("@pf_cdate", SqlDbType.DateTime) { SourceColumn = pf_cdate, Value = value }; }

		/// <summary>
		/// Both money columns are declared as decimal with precision 18 and scale 2.
		/// </summary>
		private SqlParameter pf_moneyParam(object value) { return new SqlParameter("@pf_money", SqlDbType.Decimal) { SourceColumn = pf_money, Precision = 18, Scale = 2, Value = value }; }

		private SqlParameter pf_moneyPParam(object value) { return new SqlParameter("@pf_moneyP", SqlDbType.Decimal) { SourceColumn = pf_moneyP, Precision = 18, Scale = 2, Value = value }; }

		private SqlParameter pf_ProcessingCompanyParam(object value) { return new SqlParameter("@pf_ProcessingCompany", SqlDbType.NVarChar, 50) { SourceColumn = pf_ProcessingCompany, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_PrintForm 涉及到的字段

		/// <summary>
		/// Columns written by Add and Update, in the order they appear in those statements. pf_id
		/// is handled separately as the key, and pf_index is left out, so it is never inserted or
		/// updated here but GetWhereData still selects it. The array is filled from the static
		/// names when each instance is built. A new entry also needs a matching parameter in both
		/// Add and Update, or the statement refers to a placeholder that has no value.
		/// </summary>
		public string[] columns = new string[] {
			pf_pid,
			pf_number,
			pf_name,
			pf_size,
			pf_amount,
			pf_sumAmout,
			pf_cover,
			pf_insidePages,
			pf_other,
			pf_bindingStyle,
			pf_delivery,
			pf_deliveryMode,
			pf_note,
			pf_cdate,
			pf_money,
			pf_moneyP,
			pf_ProcessingCompany
		};
		/// <summary>
		/// These public static strings serve as both SQL identifiers and parameter-name suffixes.
		/// Changing one alters every statement built later, but instances already created keep
		/// their columns array as it was.
		/// </summary>
		public static string TableName = "N47_PrintForm";
		public static string pf_id = "pf_id";
		public static string pf_pid = "pf_pid";
		public static string pf_index = "pf_index";
		public static string pf_number = "pf_number";
		public static string pf_name = "pf_name";
		public static string pf_size = "pf_size";
		public static string pf_amount = "pf_amount";
		public static string pf_sumAmout = "pf_sumAmout";
		public static string pf_cover = "pf_cover";
		public static string pf_insidePages = "pf_insidePages";
		public static string pf_other = "pf_other";
		public static string pf_bindingStyle = "pf_bindingStyle";
		public static string pf_delivery = "pf_delivery";
		public static string pf_deliveryMode = "pf_deliveryMode";
		public static string pf_note = "pf_note";
		public static string pf_cdate = "pf_cdate";
		public static string pf_money = "pf_money";
		public static string pf_moneyP = "pf_moneyP";
		public static string pf_ProcessingCompany = "pf_ProcessingCompany";

		#endregion 数据库表 N47_PrintForm 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_PrintForm数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_PrintForm_Model model, SqlTransaction tran)
		{
			// With the current columns this builds "insert into
			// N47_PrintForm(pf_id,pf_pid,pf_number,…,pf_ProcessingCompany) values
			// (@pf_id,@pf_pid,…,@pf_ProcessingCompany) ", with one bound parameter per
			// placeholder.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", pf_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", pf_id));
			// Writes the placeholders with a comma after every one but the last, so the value list
			// closes cleanly; with the 17 current columns that gives 16 commas.
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Guid.Empty ids and a DateTime.MinValue date are sent as DBNull, so unset model
			// fields reach the table as NULL; the other fields are passed as they are.
			SqlParameter[] param = {
									pf_idParam(model.pf_id==Guid.Empty?Convert.DBNull:model.pf_id)

									,pf_pidParam(model.pf_pid==Guid.Empty?Convert.DBNull:model.pf_pid)

									,pf_numberParam(model.pf_number)

									,pf_nameParam(model.pf_name)

									,pf_sizeParam(model.pf_size)

									,pf_amountParam(model.pf_amount)

									,pf_sumAmoutParam(model.pf_sumAmout)

									,pf_coverParam(model.pf_cover)

									,pf_insidePagesParam(model.pf_insidePages)

									,pf_otherParam(model.pf_other)

									,pf_bindingStyleParam(model.pf_bindingStyle)

									,pf_deliveryParam(model.pf_delivery)

									,pf_deliveryModeParam(model.pf_deliveryMode)

									,pf_noteParam(model.pf_note)

									,pf_cdateParam(model.pf_cdate==DateTime.MinValue?Convert.DBNull:model.pf_cdate)

									,pf_moneyParam(model.pf_money)

									,pf_moneyPParam(model.pf_moneyP)

									,pf_ProcessingCompanyParam(model.pf_ProcessingCompany)

									};
			int result = 0;
			// With a transaction, the insert joins the caller's unit of work and commits or rolls
			// back with it; without one, it runs on its own connection.
			if (tran != null)
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			// True only when the helper reports at least one affected row.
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
		public bool Update(N47_PrintForm_Model model, SqlTransaction tran)
		{
			// Builds "update N47_PrintForm set  pf_pid = @pf_pid , pf_number = @pf_number ,…
			// pf_ProcessingCompany = @pf_ProcessingCompany  where pf_id=@pf_id". Every listed
			// column is overwritten from the model, including fields the caller left unset.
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
			// An empty model id is bound as DBNull; under SQL Server's default null handling an
			// equality test never matches NULL, so no row changes and the method returns false.
			sqlStr.Append(" where pf_id=@pf_id  ");

			SqlParameter[] param = {
									pf_idParam(model.pf_id==Guid.Empty?Convert.DBNull:model.pf_id)

									,pf_pidParam(model.pf_pid==Guid.Empty?Convert.DBNull:model.pf_pid)

									,pf_numberParam(model.pf_number)

									,pf_nameParam(model.pf_name)

									,pf_sizeParam(model.pf_size)

									,pf_amountParam(model.pf_amount)

									,pf_sumAmoutParam(model.pf_sumAmout)

									,pf_coverParam(model.pf_cover)

									,pf_insidePagesParam(model.pf_insidePages)

									,pf_otherParam(model.pf_other)

									,pf_bindingStyleParam(model.pf_bindingStyle)

									,pf_deliveryParam(model.pf_delivery)

									,pf_deliveryModeParam(model.pf_deliveryMode)

									,pf_noteParam(model.pf_note)

									,pf_cdateParam(model.pf_cdate==DateTime.MinValue?Convert.DBNull:model.pf_cdate)

									,pf_moneyParam(model.pf_money)

									,pf_moneyPParam(model.pf_moneyP)

									,pf_ProcessingCompanyParam(model.pf_ProcessingCompany)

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
			// Deletes by pf_id; a key with no matching row returns false instead of throwing.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", pf_id));
			SqlParameter param = pf_idParam(key);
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
			// All deletes share one transaction and commit together after the loop. Any exception
			// rolls back the whole batch, for example a FormatException from a key that is not a
			// Guid string. A key with no row, such as a repeated key whose row is already gone, is
			// left out of the count but does not stop the batch; an empty array commits nothing
			// and returns 0.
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
					// A failed rollback is swallowed, so the exception thrown to the caller is the
					// one that caused it.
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
			// For example, keys {A, B, A} where A and B exist give 2.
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
			// The where text goes in verbatim after "Where", so it must be a complete condition
			// whose placeholders are supplied in commandParameters, for example
			// GetWhereData("pf_pid=@pf_pid", GetParam("pf_pid", id)). The result columns are
			// pf_id, then the written columns, then pf_index.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format(" Select {0},{1}", pf_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", pf_index));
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
			// Paging is handed to the inherited FastPageInfo, with pf_id as the key column, plus
			// the table name and the column, from, where and order fragments and parameters taken
			// from query. count receives the total that FastPageInfo sets.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), pf_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// The outer select yields a row only when the inner query matches, so ExecuteScalar
			// gets 1 when a match exists and null when none does; where must be a non-empty
			// condition.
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
			// Runs the SQL that query.ToSql() produces, with its parameters; this method adds no
			// table name or condition.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}

		/// <summary>
		/// 执行查询，返回第一行第一列
		/// </summary>
		/// <param name="sql">查询语句</param>
		/// <param name="parameters">参数</param>
		/// <returns></returns>
		public object ExecuteScalar(string sql, SqlParameter[] parameters)
		{
			// Runs arbitrary SQL on the default connection, outside any transaction.
			return SQLServerHelper.ExecuteScalar(WebConnection.ConnectionString, CommandType.Text, sql, parameters);
		}
	}
}
