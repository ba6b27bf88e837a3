/*
 * Wraps a single N47_Materiel_DAL instance and exposes materiel rows as N47_Materiel_Model
 * objects, mostly by passing calls straight to that data layer. Lookups build a parameterised
 * where clause from a column name and a GetParam value, then fetch a DataTable. Its rows become
 * models through DataRowToModel, either one at a time or through DataTableToList. The
 * project-scoped methods filter on m_pid and take the caller's SqlTransaction, so they can run
 * inside a larger unit of work such as replacing a project's materiel set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using SB_DAL;
using SB_Model;
using SB_DBUtility;
namespace SB_BLL
{
	public class N47_Materiel_BLL
	{	
		/// <summary>
		/// Each instance of this class owns its own data-layer object, and every method below goes
		/// through it.
		/// </summary>
		private readonly N47_Materiel_DAL service = new N47_Materiel_DAL();
		public SqlParameter GetParam(string ColumnName, object value)
        {
            // The where clauses below write the parameter as @ followed by the column name and
            // pass only this result, so they rely on the data layer naming the parameter that way.
            return service.GetParam(ColumnName, value);
        } 

		public bool Add(N47_Materiel_Model model)
        {
            // Passes a null transaction, so the insert does not join any caller transaction; use
            // the overload below for that.
            return service.Add(model, null);
        }
		public bool Add(N47_Materiel_Model model, SqlTransaction tran)
        {
            return service.Add(model, tran);
        }

		public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }

		public bool Update(N47_Materiel_Model model)
        {
			// Update has no transaction overload and always passes null.
			return service.Update(model, null);
        }
		
		public int Delete(params string[] keys)
		{
			// A single key goes through DeleteItem, and its bool result is turned into 1 or 0; new
			// Guid throws FormatException if that key is not GUID text. Any other count, including
			// zero keys, goes to DeleteList, and its count is returned.
			if (keys.Length == 1)
			{
				if (!service.DeleteItem(new Guid(keys[0])))
					return 0;
				return 1;
			}
			return service.DeleteList(keys);
		}

		public bool isExist(string columnName, object value)
        {
            // columnName is placed into the SQL text as is, so it must be a real column name; for
            // example "m_note" gives "m_note = @m_note".
            string strWhere = string.Format("{0} = @{0}", columnName);
            return service.isExist(strWhere, new SqlParameter[] { GetParam(columnName, value) });           //是否以这个字段，找到其他IDKey值
        }

		public DataTable QueryData(MyQuery query)
		{
			return service.QueryData(query);
		} 

		public N47_Materiel_Model GetModel(Guid key)
        {
			DataTable dt;
            string strWhere = String.Format("{0}=@{0}", N47_Materiel_DAL.m_id);
            dt = service.GetWhereData(strWhere, new SqlParameter[] { GetParam(N47_Materiel_DAL.m_id, key) });
			// Exactly one row yields a model and no rows yields null. More than one row means the
			// primary key is broken, and the method throws.
			if (dt.Rows.Count == 1)
                return DataRowToModel(dt.Rows[0]);
			else if (dt.Rows.Count > 1)
				throw new Exception("主键查询出现多个结果数据库设计有误！");
			return null;
        }

		/// <summary>
        /// 把一个DataRow类型，转为对应的数据模型
        /// DataRow不能为NULL
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
		public N47_Materiel_Model DataRowToModel(DataRow row)
        {
            N47_Materiel_Model model = new N47_Materiel_Model();
            if (row != null)
            {
				// A database NULL arrives as DBNull, whose ToString is the empty string, so each
				// empty check leaves that property at its default instead of failing in the Guid,
				// DateTime or int parsing.
				if(row["m_id"].ToString()!= string.Empty)
				{
					model.m_id = new Guid(row["m_id"].ToString());
				}
				if(row["m_pid"].ToString()!= string.Empty)
				{
					model.m_pid = new Guid(row["m_pid"].ToString());
				}
				if(row["m_uid"].ToString()!= string.Empty)
				{
					model.m_uid = new Guid(row["m_uid"].ToString());
				}
                if (row["m_date"].ToString() != string.Empty)
                {
                    // DateTime.Parse reads the text using the current culture.
                    model.m_date = DateTime.Parse(row["m_date"].ToString());
                }
				// With no empty check, a NULL note becomes an empty string rather than null.
				model.m_note = row["m_note"].ToString();
				if(row["m_index"].ToString()!= string.Empty)
				{
                    model.m_index = int.Parse(row["m_index"].ToString());
				}
				if(row["m_complete"].ToString()!= string.Empty)
				{
					// Only "1" or any casing of "true" gives true; any other non-empty text, such
					// as "0" or "False", gives false.
					if((row["m_complete"].ToString()=="1")||(row["m_complete"].ToString().ToLower()=="true"))
					{
					model.m_complete = true;
					}
					else
					{
						model.m_complete = false;
					}
				}

				return model;
			}
            return null;
        }

		/// <summary>
        /// 把一个DataTable数据集转为实体集合
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
		public List<N47_Materiel_Model> DataTableToList(DataTable dt)
        {
            List<N47_Materiel_Model> result = new List<N47_Materiel_Model>();
            // An empty table gives null, not an empty list, so callers must check for null before
            // iterating.
            if (dt.Rows.Count == 0)
                return null;
            foreach (DataRow row in dt.Rows)
            {
                result.Add(DataRowToModel(row));
            }
            return result;
        }

        public List<N47_Materiel_Model> GetProjectMateriel(Guid key)
        {
            string strWhere = String.Format("{0}=@{0}", N47_Materiel_DAL.m_pid);
            // Returns every materiel row of the project, or null if the project has none.
            return DataTableToList(service.GetWhereData(strWhere, new SqlParameter[] { GetParam(N47_Materiel_DAL.m_pid, key) }));
        }

        public N47_Materiel_Model GetProjectMateriel(Guid p_id, Guid p_userid, SqlTransaction tran)
        {
            string strWhere = String.Format("{0}=@{0} AND {1}=@{1}", N47_Materiel_DAL.m_pid, N47_Materiel_DAL.m_uid);
            // Matches on both project and user inside the caller's transaction; if several rows
            // match, only the first is returned.
            DataTable dt = service.GetWhereData(tran, strWhere, String.Empty, new SqlParameter[] { GetParam(N47_Materiel_DAL.m_pid, p_id),GetParam(N47_Materiel_DAL.m_uid,p_userid) });
            if (dt.Rows.Count > 0)
                return DataRowToModel(dt.Rows[0]);
            else
                return null;
        }

        public int DeleteNotInKey(Guid p_id,string[] keys,SqlTransaction tran)
        {
            // An empty array would produce "not in ()", which is not valid SQL, so it is rejected
            // first.
            if(keys.Length == 0)
            {
                throw new Exception("DeleteNotInKey 出现空数组");
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(service.GetParam(N47_Materiel_DAL.m_pid, p_id));
            StringBuilder strinfilter = new StringBuilder();
            for (int i = 0; i < keys.Length; i++)
            {
                // Each key gets its own numbered parameter, and a comma is added after every key
                // except the last; two keys give "@notInKey0,@notInKey1". A null key is sent as an
                // empty string.
                string paramName = string.Format("@notInKey{0}", i);
                strinfilter.Append(paramName);
                parameters.Add(new SqlParameter(paramName, keys[i] ?? string.Empty));
                if(i!= keys.Length-1)
                {
                    strinfilter.Append(',');
                }
            }
            // Deletes the project's rows whose id is not in keys, so only the listed ones survive.
            return service.DeleteWhereData(string.Format("{0}=@{0} and {1} not in ({2})", N47_Materiel_DAL.m_pid, N47_Materiel_DAL.m_id, strinfilter.ToString()), tran, parameters.ToArray());
        }

        public int DeleteProject(Guid p_id, SqlTransaction tran)
        {
            // Removes every materiel row of the project within the given transaction.
            return service.DeleteWhereData(string.Format("{0}=@{0}",N47_Materiel_DAL.m_pid), tran, new SqlParameter[] { service.GetParam(N47_Materiel_DAL.m_pid, p_id) });
        }
	}
}
