/*
 * Reads and writes rows of the N47_Project table, which has thirty-two columns of text, keys,
 * dates, flags, a quantity and a decimal unit price, by assembling SQL text from fixed column-name
 * fields. Values reach the statements only through SqlParameter objects made by per-column
 * builders that fix each column's SQL type and size. Add and Update bind all thirty non-key listed
 * columns at once and run inside a given SqlTransaction, or alone on
 * WebConnection.ConnectionString when it is null. p_id is always handled apart from the list, and
 * p_index is only ever read. Paged and free-form reads hand a MyQuery to the inherited
 * FastPageInfo or straight to the helper.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SB_DBUtility;
using SB_Model;

namespace SB_DAL
{
	public class N47_Project_DAL : SB_DBUtility.SqlPagingHandler
	{

		#region 传入字段获取对应的参数

		/// <summary>
		/// 获取参数
		/// </summary>
		/// <param name="columnName">列名</param>
		/// <param name="value">值</param>
		/// <returns></returns>
		public SqlParameter GetParam(string columnName, object value) {
			// Walks thirty-one column names in turn with ordinal, case-sensitive equality. For
			// example, GetParam("p_unitPrice", 9.5m) returns @p_unitPrice as Decimal(18,2) holding
			// 9.5.
			SqlParameter param=null;
			if (p_id == columnName)
			{
			param = p_idParam(value);
			}
			else if (p_name == columnName)
			{
			param = p_nameParam(value);
			}
			else if (p_customer == columnName)
			{
			param = p_customerParam(value);
			}
			else if (p_depart == columnName)
			{
			param = p_departParam(value);
			}
			else if (p_linkman == columnName)
			{
			param = p_linkmanParam(value);
			}
			else if (p_tel == columnName)
			{
			param = p_telParam(value);
			}
			else if (p_qq == columnName)
			{
			param = p_qqParam(value);
			}
			else if (p_contact == columnName)
			{
			param = p_contactParam(value);
			}
			else if (p_address == columnName)
			{
			param = p_addressParam(value);
			}
			else if (p_index == columnName)
			{
			param = p_indexParam(value);
			}
			else if (p_orderTakers == columnName)
			{
			param = p_orderTakersParam(value);
			}
			else if (p_uid == columnName)
			{
			param = p_uidParam(value);
			}
			else if (p_design == columnName)
			{
			param = p_designParam(value);
			}
			else if (p_spe == columnName)
			{
			param = p_speParam(value);
			}
			else if (p_quantity == columnName)
			{
			param = p_quantityParam(value);
			}
			else if (p_unit == columnName)
			{
			param = p_unitParam(value);
			}
			else if (p_unitPrice == columnName)
			{
			param = p_unitPriceParam(value);
			}
			else if (p_material == columnName)
			{
			param = p_materialParam(value);
			}
			else if (p_internalMaterial == columnName)
			{
			param = p_internalMaterialParam(value);
			}
			else if (p_outMaterial == columnName)
			{
			param = p_outMaterialParam(value);
			}
			else if (p_technology == columnName)
			{
			param = p_technologyParam(value);
			}
			else if (p_binding == columnName)
			{
			param = p_bindingParam(value);
			}
			else if (p_note == columnName)
			{
			param = p_noteParam(value);
			}
			else if (p_cdate == columnName)
			{
			param = p_cdateParam(value);
			}
			else if (p_program == columnName)
			{
			param = p_programParam(value);
			}
			else if (p_production == columnName)
			{
			param = p_productionParam(value);
			}
			else if (p_materiel == columnName)
			{
			param = p_materielParam(value);
			}
			else if (p_dispatch == columnName)
			{
			param = p_dispatchParam(value);
			}
			else if (p_needPlanner == columnName)
			{
			param = p_needPlannerParam(value);
			}
			else if (p_needImageText == columnName)
			{
			param = p_needImageTextParam(value);
			}
			else if (p_needPhote == columnName)
			{
			param = p_needPhoteParam(value);
			}
			else if (p_needServicer == columnName)
			{
			param = p_needServicerParam(value);
			}

			else
			{
				// Any name outside the column fields ends here with an exception; the method never
				// returns null.
				throw new Exception("列名无法找到对应的参数构造方法！");
			}
			return param;
		}

		/// <summary>
		/// Every builder sets the name to @ plus the column, the SQL type and size, and
		/// SourceColumn, and passes the value unchanged. Mapping unset values to DBNull happens in
		/// Add and Update, not here.
		/// </summary>
		private SqlParameter p_idParam(object value) { return new SqlParameter("@p_id", SqlDbType.UniqueIdentifier, 16) { SourceColumn = p_id, Value = value }; }

		/// <summary>
		/// Name and address are NVarChar(100); most other short text columns use 50.
		/// </summary>
		private SqlParameter p_nameParam(object value) { return new SqlParameter("@p_name", SqlDbType.NVarChar, 100) { SourceColumn = p_name, Value = value }; }

		/// <summary>
		/// Customer, order-taker and user references are stored as uniqueidentifier columns, 16
		/// bytes each.
		/// </summary>
		private SqlParameter p_customerParam(object value) { return new SqlParameter("@p_customer", SqlDbType.UniqueIdentifier, 16) { SourceColumn = p_customer, Value = value }; }

		private SqlParameter p_departParam(object value) { return new SqlParameter("@p_depart", SqlDbType.NVarChar, 50) { SourceColumn = p_depart, Value = value }; }

		private SqlParameter p_linkmanParam(object value) { return new SqlParameter("@p_linkman", SqlDbType.NVarChar, 50) { SourceColumn = p_linkman, Value = value }; }

		private SqlParameter p_telParam(object value) { return new SqlParameter("@p_tel", SqlDbType.NVarChar, 50) { SourceColumn = p_tel, Value = value }; }

		private SqlParameter p_qqParam(object value) { return new SqlParameter("@p_qq", SqlDbType.NVarChar, 50) { SourceColumn = p_qq, Value = value }; }

		private SqlParameter p_contactParam(object value) { return new SqlParameter("@p_contact", SqlDbType.NVarChar, 50) { SourceColumn = p_contact, Value = value }; }

		private SqlParameter p_addressParam(object value) { return new SqlParameter("@p_address", SqlDbType.NVarChar, 100) { SourceColumn = p_address, Value = value }; }

		private SqlParameter p_indexParam(object value) { return new SqlParameter("@p_index", SqlDbType.Int, 4) { SourceColumn = p_index, Value = value }; }

		private SqlParameter p_orderTakersParam(object value) { return new SqlParameter("@p_orderTakers", SqlDbType.UniqueIdentifier, 16) { SourceColumn = p_orderTakers, Value = value }; }

		private SqlParameter p_uidParam(object value) { return new SqlParameter("@p_uid", SqlDbType.UniqueIdentifier, 16) { SourceColumn = p_uid, Value = value }; }

		/// <summary>
		/// NText has no length limit, unlike p_note, which is capped at NVarChar(500).
		/// </summary>
		private SqlParameter p_designParam(object value) { return new SqlParameter("@p_design", SqlDbType.NText) { SourceColumn = p_design, Value = value }; }

		private SqlParameter p_speParam(object value) { return new SqlParameter("@p_spe", SqlDbType.NVarChar, 100) { SourceColumn = p_spe, Value = value }; }

		/// <summary>
		/// Quantity is a plain int; zero is sent as 0, not NULL.
		/// </summary>
		private SqlParameter p_quantityParam(object value) { return new SqlParameter("@p_quantity", SqlDbType.Int, 4) { SourceColumn = p_quantity, Value = value }; }

		private SqlParameter p_unitParam(object value) { return new SqlParameter("@p_unit", SqlDbType.NVarChar, 50) { SourceColumn = p_unit, Value = value }; }

		/// <summary>
		/// Precision 18 with scale 2 allows up to 16 digits before the point and exactly 2 after
		/// it.
		/// </summary>
		private SqlParameter p_unitPriceParam(object value) { return new SqlParameter("@p_unitPrice", SqlDbType.Decimal) { SourceColumn = p_unitPrice, Precision = 18, Scale = 2, Value = value }; }

		private SqlParameter p_materialParam(object value) { return new SqlParameter("@p_material", SqlDbType.NVarChar, 100) { SourceColumn = p_material, Value = value }; }

		private SqlParameter p_internalMaterialParam(object value) { return new SqlParameter("@p_internalMaterial", SqlDbType.NVarChar, 50) { SourceColumn = p_internalMaterial, Value = value }; }

		private SqlParameter p_outMaterialParam(object value) { return new SqlParameter("@p_outMaterial", SqlDbType.NVarChar, 50) { SourceColumn = p_outMaterial, Value = value }; }

		private SqlParameter p_technologyParam(object value) { return new SqlParameter("@p_technology", SqlDbType.NVarChar, 100) { SourceColumn = p_technology, Value = value }; }

		private SqlParameter p_bindingParam(object value) { return new SqlParameter("@p_binding", SqlDbType.NVarChar, 50) { SourceColumn = p_binding, Value = value }; }

		private SqlParameter p_noteParam(object value) { return new SqlParameter("@p_note", SqlDbType.NVarChar, 500) { SourceColumn = p_note, Value = value }; }

		/// <summary>
		/// Five DateTime columns follow. In Add and Update each of them turns DateTime.MinValue
		/// into NULL.
		/// </summary>
		private SqlParameter p_cdateParam(object value) { return new SqlParameter("@p_cdate", SqlDbType.DateTime) { SourceColumn = p_cdate, Value = value }; }

		private SqlParameter p_programParam(object value) { return new SqlParameter("@p_program", SqlDbType.DateTime) { SourceColumn = p_program, Value = value }; }

		private SqlParameter p_productionParam(object value) { return new SqlParameter("@p_production", SqlDbType.DateTime) { SourceColumn = p_production, Value = value }; }

		private SqlParameter p_materielParam(object value) { return new SqlParameter("@p_materiel", SqlDbType.DateTime) { SourceColumn = p_materiel, Value = value }; }

		private SqlParameter p_dispatchParam(object value) { return new SqlParameter("@p_dispatch", SqlDbType.DateTime) { SourceColumn = p_dispatch, Value = value }; }

		/// <summary>
		/// Four bit flags follow; the model's values are sent as they stand, with no NULL mapping.
		/// </summary>
		private SqlParameter p_needPlannerParam(object value) { return new SqlParameter("@p_needPlanner", SqlDbType.Bit, 1) { SourceColumn = p_needPlanner, Value = value }; }

		private SqlParameter p_needImageTextParam(object value) { return new SqlParameter("@p_needImageText", SqlDbType.Bit, 1) { SourceColumn = p_needImageText, Value = value }; }

		private SqlParameter p_needPhoteParam(object value) { return new SqlParameter("@p_needPhote", SqlDbType.Bit, 1) { SourceColumn = p_needPhote, Value = value }; }

		private SqlParameter p_needServicerParam(object value) { return new SqlParameter("@p_needServicer", SqlDbType.Bit, 1) { SourceColumn = p_needServicer, Value = value }; }

		#endregion 获取对应的字段参数

		#region 数据库表  N47_Project 涉及到的字段

		/// <summary>
		/// The thirty columns that Add and Update write, in the order names and placeholders appear
		/// in the SQL. p_id and p_index are not listed, so p_id is named on its own and p_index
		/// never appears in an insert or update.
		/// </summary>
		public string[] columns = new string[] {
			p_name,
			p_customer,
			p_depart,
			p_linkman,
			p_tel,
			p_qq,
			p_contact,
			p_address,
			p_orderTakers,
			p_uid,
			p_design,
			p_spe,
			p_quantity,
			p_unit,
			p_unitPrice,
			p_material,
			p_internalMaterial,
			p_outMaterial,
			p_technology,
			p_binding,
			p_note,
			p_cdate,
			p_program,
			p_production,
			p_materiel,
			p_dispatch,
			p_needPlanner,
			p_needImageText,
			p_needPhote,
			p_needServicer
		};
		/// <summary>
		/// The table and column names are spliced into SQL text, so each must equal the database
		/// identifier exactly.
		/// </summary>
		public static string TableName = "N47_Project";
		public static string p_id = "p_id";
		public static string p_name = "p_name";
		public static string p_customer = "p_customer";
		public static string p_depart = "p_depart";
		public static string p_linkman = "p_linkman";
		public static string p_tel = "p_tel";
		public static string p_qq = "p_qq";
		public static string p_contact = "p_contact";
		public static string p_address = "p_address";
		/// <summary>
		/// p_index is in GetParam and in reads but not in columns, so no write here ever sets it.
		/// </summary>
		public static string p_index = "p_index";
		public static string p_orderTakers = "p_orderTakers";
		public static string p_uid = "p_uid";
		public static string p_design = "p_design";
		public static string p_spe = "p_spe";
		public static string p_quantity = "p_quantity";
		public static string p_unit = "p_unit";
		public static string p_unitPrice = "p_unitPrice";
		public static string p_material = "p_material";
		public static string p_internalMaterial = "p_internalMaterial";
		public static string p_outMaterial = "p_outMaterial";
		public static string p_technology = "p_technology";
		public static string p_binding = "p_binding";
		public static string p_note = "p_note";
		public static string p_cdate = "p_cdate";
		public static string p_program = "p_program";
		public static string p_production = "p_production";
		public static string p_materiel = "p_materiel";
		public static string p_dispatch = "p_dispatch";
		public static string p_needPlanner = "p_needPlanner";
		public static string p_needImageText = "p_needImageText";
		public static string p_needPhote = "p_needPhote";
		public static string p_needServicer = "p_needServicer";

		#endregion 数据库表 N47_Project 涉及到的字段

		#region 基础方法

		/// <summary>
		/// 新增加一个N47_Project数据
		/// </summary>    
		/// <returns>成功返回true 否则返回-false</returns>
		public bool Add(N47_Project_Model model, SqlTransaction tran)
		{
			// Produces insert into N47_Project(p_id,p_name,...,p_needServicer) values
			// (@p_id,@p_name,...,@p_needServicer). The loop adds a comma after every placeholder
			// except the last, so the two lists stay equal in length.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("insert into {0}(", TableName));
			sqlStr.Append(string.Format("{0},", p_id));
			sqlStr.Append(string.Join(",", columns));
			sqlStr.Append(") values (");
			sqlStr.Append(string.Format("@{0},", p_id));
			for (int i = 0; i < columns.Length; i++)
			{
				sqlStr.Append(string.Format("@{0}", columns[i]));
				if (i != columns.Length - 1)
				{
					sqlStr.Append(',');
				}
			}
			sqlStr.Append(") ");
			// Guid fields equal to Guid.Empty and dates equal to DateTime.MinValue become DBNull.
			// Strings, the quantity, the price and the flags go through as they are. SqlClient
			// binds these by name, so their order here does not have to follow columns.
			SqlParameter[] param = {
									p_idParam(model.p_id==Guid.Empty?Convert.DBNull:model.p_id)

									,p_nameParam(model.p_name)

									,p_customerParam(model.p_customer==Guid.Empty?Convert.DBNull:model.p_customer)

									,p_departParam(model.p_depart)

									,p_linkmanParam(model.p_linkman)

									,p_telParam(model.p_tel)

									,p_qqParam(model.p_qq)

									,p_contactParam(model.p_contact)

									,p_addressParam(model.p_address)

									,p_orderTakersParam(model.p_orderTakers==Guid.Empty?Convert.DBNull:model.p_orderTakers)

									,p_uidParam(model.p_uid==Guid.Empty?Convert.DBNull:model.p_uid)

									,p_designParam(model.p_design)

									,p_speParam(model.p_spe)

									,p_quantityParam(model.p_quantity)

									,p_unitParam(model.p_unit)

									,p_unitPriceParam(model.p_unitPrice)

									,p_materialParam(model.p_material)

									,p_internalMaterialParam(model.p_internalMaterial)

									,p_outMaterialParam(model.p_outMaterial)

									,p_technologyParam(model.p_technology)

									,p_bindingParam(model.p_binding)

									,p_noteParam(model.p_note)

									,p_cdateParam(model.p_cdate==DateTime.MinValue?Convert.DBNull:model.p_cdate)

									,p_programParam(model.p_program==DateTime.MinValue?Convert.DBNull:model.p_program)

									,p_productionParam(model.p_production==DateTime.MinValue?Convert.DBNull:model.p_production)

									,p_materielParam(model.p_materiel==DateTime.MinValue?Convert.DBNull:model.p_materiel)

									,p_dispatchParam(model.p_dispatch==DateTime.MinValue?Convert.DBNull:model.p_dispatch)

									,p_needPlannerParam(model.p_needPlanner)

									,p_needImageTextParam(model.p_needImageText)

									,p_needPhoteParam(model.p_needPhote)

									,p_needServicerParam(model.p_needServicer)

									};
			int result = 0;
			// A given transaction carries the insert and decides whether it is kept; with none,
			// the insert stands alone on the connection string.
			if (tran != null)
			{
				result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sqlStr.ToString(), param);
			}
			else
			{
				result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sqlStr.ToString(), param);
			}
			// True only when the insert affected at least one row.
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
		public bool Update(N47_Project_Model model, SqlTransaction tran)
		{
			// Produces update N47_Project set  p_name = @p_name , ... , p_needServicer =
			// @p_needServicer  where p_id=@p_id. All thirty listed columns are overwritten, so a
			// partly filled model clears the columns it leaves at defaults.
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
			sqlStr.Append(" where p_id=@p_id  ");

			// The key also maps Guid.Empty to DBNull. Because p_id = NULL matches nothing in SQL,
			// a model without a key updates no row and the method returns false.
			SqlParameter[] param = {
									p_idParam(model.p_id==Guid.Empty?Convert.DBNull:model.p_id)

									,p_nameParam(model.p_name)

									,p_customerParam(model.p_customer==Guid.Empty?Convert.DBNull:model.p_customer)

									,p_departParam(model.p_depart)

									,p_linkmanParam(model.p_linkman)

									,p_telParam(model.p_tel)

									,p_qqParam(model.p_qq)

									,p_contactParam(model.p_contact)

									,p_addressParam(model.p_address)

									,p_orderTakersParam(model.p_orderTakers==Guid.Empty?Convert.DBNull:model.p_orderTakers)

									,p_uidParam(model.p_uid==Guid.Empty?Convert.DBNull:model.p_uid)

									,p_designParam(model.p_design)

									,p_speParam(model.p_spe)

									,p_quantityParam(model.p_quantity)

									,p_unitParam(model.p_unit)

									,p_unitPriceParam(model.p_unitPrice)

									,p_materialParam(model.p_material)

									,p_internalMaterialParam(model.p_internalMaterial)

									,p_outMaterialParam(model.p_outMaterial)

									,p_technologyParam(model.p_technology)

									,p_bindingParam(model.p_binding)

									,p_noteParam(model.p_note)

									,p_cdateParam(model.p_cdate==DateTime.MinValue?Convert.DBNull:model.p_cdate)

									,p_programParam(model.p_program==DateTime.MinValue?Convert.DBNull:model.p_program)

									,p_productionParam(model.p_production==DateTime.MinValue?Convert.DBNull:model.p_production)

									,p_materielParam(model.p_materiel==DateTime.MinValue?Convert.DBNull:model.p_materiel)

									,p_dispatchParam(model.p_dispatch==DateTime.MinValue?Convert.DBNull:model.p_dispatch)

									,p_needPlannerParam(model.p_needPlanner)

									,p_needImageTextParam(model.p_needImageText)

									,p_needPhoteParam(model.p_needPhote)

									,p_needServicerParam(model.p_needServicer)

								   };
			int result = 0;
			// Same routing as Add: the transaction when there is one, otherwise a standalone call.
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
			// Passes a null transaction, so the delete commits on its own.
			return DeleteItem(key, null);
		}

		/// <summary>
		/// 删除一条款数据
		/// </summary>
		/// <param name="key">传入对应的主键对象</param>
		/// <returns></returns>
		public bool DeleteItem(Guid key, SqlTransaction tran)
		{
			// Removes the row whose p_id equals key. A key with no row gives false instead of an
			// error, and Guid.Empty is sent as is.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format("delete from {0} ", TableName));
			sqlStr.Append(string.Format(" where {0}=@{0} ", p_id));
			SqlParameter param = p_idParam(key);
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
			// Wraps every delete in one transaction on one connection, so either every matched row
			// is removed or, after an exception, none is. result counts only keys that matched a
			// row. For example, keys {a, b} where only a exists returns 1 and commits.
			int result = 0;
			using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
			{
				conn.Open();
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					foreach (var item in keys)
					{
						// A null or badly formatted key string makes new Guid throw, which rolls
						// back the deletes already done in this batch.
						if (DeleteItem(new Guid(item), tran))
						{
							result++;
						}
					}
					tran.Commit();
				}
				catch (Exception ex)
				{
					// Any rollback failure is dropped so the caller sees the exception that
					// started the rollback.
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
			// Selects p_id, the thirty listed columns, then p_index, always on a standalone
			// connection. The where text is required: an empty one leaves a bare Where, so use 1=1
			// to read every row.
			StringBuilder sqlStr = new StringBuilder();
			sqlStr.Append(string.Format(" Select {0},{1}", p_id, string.Join(",", columns)));
			sqlStr.Append(string.Format(",{0}", p_index));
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
			// p_id is the key column passed to the paging helper. Everything else comes from the
			// query, and count is filled with the total that FastPageInfo reports.
			return FastPageInfo(WebConnection.ConnectionString, query.ToFastColumn(), p_id, query.ToFastOrderColumn(), query.ToFastFrom(), query.ToFastWhere(), query.ToFastOrder(), query.ToFastPageOrder(), TableName, query.ToFastShowFrom(), pageindex, pagesize, query.ToParameter().ToArray(), out count);
		}

		/// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool isExist(string where, params SqlParameter[] param)
		{
			// One row holding 1 comes back only when some row matches where; otherwise no row
			// comes back and the null scalar means false.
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
			// Runs the query's own SQL and parameters without any transaction.
			return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
		}
	}
}
