/*
 * Provides planner-row operations over one N47_Planner_DAL instance and maps rows to
 * N47_Planner_Model objects through DataRowToModel and DataTableToList. Most members forward
 * directly to the data layer. The lookups compose parameterised where text on pl_id, pl_pid or
 * pl_uid with values built by GetParam. Project-scoped deletes take the caller's SqlTransaction,
 * so a project's planner set can be replaced as one unit. GetProjectAllEmployee builds a joined
 * MyQuery across the planner, project and user tables to list the planners' user names for a
 * project.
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
	public class N47_Planner_BLL
	{	
		/// <summary>
		/// Each instance owns its own data-layer object, and every member goes through it.
		/// </summary>
		private readonly N47_Planner_DAL service = new N47_Planner_DAL();
		public SqlParameter GetParam(string ColumnName, object value)
        {
            // The where clauses below write the parameter as @ plus the column and supply only
            // this result, so they depend on that name matching.
            return service.GetParam(ColumnName, value);
        } 

		public bool Add(N47_Planner_Model model)
        {
            // The null transaction keeps this insert out of any caller transaction; the next
            // overload takes one.
            return service.Add(model, null);
        }
		public bool Add(N47_Planner_Model model, SqlTransaction tran)
        {
            return service.Add(model, tran);
        }

		public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }

		public bool Update(N47_Planner_Model model)
        {
			// Update always passes a null transaction.
			return service.Update(model, null);
        }
		
		public int Delete(params string[] keys)
		{
			// A lone key must be GUID text, or new Guid throws; DeleteItem's bool becomes 1 or 0.
			// Zero or several keys go to DeleteList, and its count is returned.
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
            // The column name goes into the SQL text verbatim; "pl_note" gives "pl_note =
            // @pl_note".
            string strWhere = string.Format("{0} = @{0}", columnName);
            return service.isExist(strWhere, new SqlParameter[] { GetParam(columnName, value) });           //是否以这个字段，找到其他IDKey值
        }

		public DataTable QueryData(MyQuery query)
		{
			return service.QueryData(query);
		} 

		public N47_Planner_Model GetModel(Guid key)
        {
			DataTable dt;
            string strWhere = String.Format("{0}=@{0}", N47_Planner_DAL.pl_id);
            dt = service.GetWhereData(strWhere, new SqlParameter[] { GetParam(N47_Planner_DAL.pl_id, key) });
			// One row gives a model and none gives null. Several rows on the key throw as a
			// database design error.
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
		public N47_Planner_Model DataRowToModel(DataRow row)
        {
            N47_Planner_Model model = new N47_Planner_Model();
            if (row != null)
            {
				// DBNull's ToString is empty, so these checks skip NULL columns and leave the
				// model's defaults in place.
				if(row["pl_id"].ToString()!= string.Empty)
				{
					model.pl_id = new Guid(row["pl_id"].ToString());
				}
				if(row["pl_pid"].ToString()!= string.Empty)
				{
					model.pl_pid = new Guid(row["pl_pid"].ToString());
				}
				if(row["pl_uid"].ToString()!= string.Empty)
				{
					model.pl_uid = new Guid(row["pl_uid"].ToString());
				}
                if (row["pl_date"].ToString() != string.Empty)
                {
                    model.pl_date = DateTime.Parse(row["pl_date"].ToString());
                }
				// The note is copied unconditionally, so NULL becomes an empty string.
				model.pl_note = row["pl_note"].ToString();
				if(row["pl_index"].ToString()!= string.Empty)
				{
                    model.pl_index = int.Parse(row["pl_index"].ToString());
				}
				if(row["pl_complete"].ToString()!= string.Empty)
				{
					// Only "1" or "true" in any casing maps to true; any other non-empty text, for
					// example "0", maps to false.
					if((row["pl_complete"].ToString()=="1")||(row["pl_complete"].ToString().ToLower()=="true"))
					{
					model.pl_complete = true;
					}
					else
					{
						model.pl_complete = false;
					}
				}
				// A NULL completion date leaves the property unset; otherwise DateTime.Parse reads
				// the text with the current culture.
				if(row["pl_completeDate"].ToString()!= string.Empty)
				{
					model.pl_completeDate = DateTime.Parse(row["pl_completeDate"].ToString());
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
		public List<N47_Planner_Model> DataTableToList(DataTable dt)
        {
            List<N47_Planner_Model> result = new List<N47_Planner_Model>();
            // Returns null for an empty table, so callers must check for null rather than for an
            // empty list.
            if (dt.Rows.Count == 0)
                return null;
            foreach (DataRow row in dt.Rows)
            {
                result.Add(DataRowToModel(row));
            }
            return result;
        }


        public List<N47_Planner_Model> GetProjectPlanner(Guid p_key)
        {
            string strWhere = String.Format("{0}=@{0}", N47_Planner_DAL.pl_pid);
            // All planner rows of the project, or null if there are none.
            return DataTableToList(service.GetWhereData(strWhere, new SqlParameter[] { GetParam(N47_Planner_DAL.pl_pid, p_key) }));
        }

        public int DeleteProject(Guid p_id, SqlTransaction tran)
        {
            // Deletes all planner rows of the project inside the caller's transaction.
            return service.DeleteWhereData(string.Format("{0}=@{0}",N47_Planner_DAL.pl_pid), tran, new SqlParameter[] { service.GetParam(N47_Planner_DAL.pl_pid, p_id) });
        }

        public int DeleteNotInKey(Guid p_id,string[] keys,SqlTransaction tran)
        {
            if(keys.Length == 0)
            {
                // An empty array would produce the invalid clause "not in ()", so it is refused.
                throw new Exception("DeleteNotInKey 出现空数组");
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(service.GetParam(N47_Planner_DAL.pl_pid, p_id));
            StringBuilder strinfilter = new StringBuilder();
            for (int i = 0; i < keys.Length; i++)
            {
                // Three keys give "@notInKey0,@notInKey1,@notInKey2", with one parameter per key
                // and no trailing comma. Null keys are sent as empty strings.
                string paramName = string.Format("@notInKey{0}", i);
                strinfilter.Append(paramName);
                parameters.Add(new SqlParameter(paramName, keys[i] ?? string.Empty));
                if(i!= keys.Length-1)
                {
                    strinfilter.Append(',');
                }
            }
            // Deletes the project's rows whose id is not in keys and returns the count from
            // DeleteWhereData.
            return service.DeleteWhereData(string.Format("{0}=@{0} and {1} not in ({2})", N47_Planner_DAL.pl_pid, N47_Planner_DAL.pl_id, strinfilter.ToString()), tran, parameters.ToArray());
        }

        public N47_Planner_Model GetProjectEmployee(Guid p_id, Guid p_userid, SqlTransaction tran)
        {
            string strWhere = "";
            strWhere += String.Format("{0}=@{0}", N47_Planner_DAL.pl_pid);
            strWhere += " AND ";
            strWhere += String.Format("{0}=@{0}", N47_Planner_DAL.pl_uid);
            // Runs within the given transaction and matches both project and user; if several rows
            // match, only the first is mapped.
            DataTable dt = service.GetWhereData(tran, strWhere, new SqlParameter[] {GetParam(N47_Planner_DAL.pl_pid,p_id),GetParam(N47_Planner_DAL.pl_uid,p_userid)});
            if (dt.Rows.Count > 0)
            {
                return DataRowToModel(dt.Rows[0]);
            }
            return null;
        }


        public DataTable GetProjectAllEmployee(Guid pid)
        {
            // The query starts from the planner table, inner-joins project on pl_pid to p_id and
            // user on pl_uid to u_id, and selects u_name. Results are ordered by pl_index and
            // filtered to pl_pid equal to pid, and the query runs through QueryData, so the raw
            // DataTable comes back instead of models.
            MyFrom from = new MyFrom(N47_Planner_DAL.TableName);
            from.FastInnerJoin(N47_Planner_DAL.TableName, N47_Project_DAL.TableName, N47_Planner_DAL.pl_pid, N47_Project_DAL.p_id);
            from.FastInnerJoin(N47_Planner_DAL.TableName, N47_User_DAL.TableName, N47_Planner_DAL.pl_uid, N47_User_DAL.u_id);
            MyQuery query = new MyQuery(from);
            query.AddColumn(N47_User_DAL.u_name);
            query.AddOrder(N47_Planner_DAL.pl_index);
            query.AddParam(GetParam(N47_Planner_DAL.pl_pid, pid), OperType.Equals);
            return QueryData(query);
        }

        public bool isExistNotComplete(Guid pid)
        {
            string strWhere = string.Format("{0} = @{0} AND {1}=@{1}", N47_Planner_DAL.pl_pid, N47_Planner_DAL.pl_complete);
            // True when any row of the project has pl_complete equal to false; the if only returns
            // the same value.
            if(service.isExist(strWhere,new SqlParameter[]{GetParam(N47_Planner_DAL.pl_pid,pid),GetParam(N47_Planner_DAL.pl_complete,false)}))           //如果结果为ture
            {
                return true;
            }
            return false;
        }
	}
}
