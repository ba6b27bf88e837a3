/*
 * Gives the business layer access to photographer rows through one N47_Photographer_DAL instance
 * and converts DataTable rows into N47_Photographer_Model objects. Basic add, update, delete,
 * paging and existence checks go straight to the data layer. The lookup methods build
 * parameterised where text on pr_id, pr_pid or pr_uid and feed the result through DataRowToModel
 * or DataTableToList. Project-level methods filter by pr_pid, and DeleteProject and DeleteNotInKey
 * run in the caller's transaction. isExistNotComplete reports whether the project still has a
 * photographer entry not marked complete.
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
	public class N47_Photographer_BLL
	{	
		/// <summary>
		/// Each instance owns its own data-layer object, which all members use.
		/// </summary>
		private readonly N47_Photographer_DAL service = new N47_Photographer_DAL();
		public SqlParameter GetParam(string ColumnName, object value)
        {
            // The where strings below name their parameter @ plus the column and pass only this
            // result, so they rely on it carrying that name.
            return service.GetParam(ColumnName, value);
        } 

		public bool Add(N47_Photographer_Model model)
        {
            // A null transaction means the insert does not join any caller transaction; the
            // overload below accepts one.
            return service.Add(model, null);
        }
		public bool Add(N47_Photographer_Model model, SqlTransaction tran)
        {
            return service.Add(model, tran);
        }

		public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }

		public bool Update(N47_Photographer_Model model)
        {
			// No transaction can be passed; null is always used.
			return service.Update(model, null);
        }
		
		public int Delete(params string[] keys)
		{
			// One key is parsed with new Guid, which throws on text that is not a GUID, and
			// DeleteItem's bool is turned into 1 or 0. Zero or several keys go to DeleteList,
			// whose count is returned.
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
            // The column name is inserted into the SQL text unchanged; "pr_note" yields "pr_note =
            // @pr_note".
            string strWhere = string.Format("{0} = @{0}", columnName);
            return service.isExist(strWhere, new SqlParameter[] { GetParam(columnName, value) });           //是否以这个字段，找到其他IDKey值
        }

		public DataTable QueryData(MyQuery query)
		{
			return service.QueryData(query);
		} 

		public N47_Photographer_Model GetModel(Guid key)
        {
			DataTable dt;
            string strWhere = String.Format("{0}=@{0}", N47_Photographer_DAL.pr_id);
            dt = service.GetWhereData(strWhere, new SqlParameter[] { GetParam(N47_Photographer_DAL.pr_id, key) });
			// One row gives a model and zero rows give null. More than one row on the key is
			// treated as a schema error and throws.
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
		public N47_Photographer_Model DataRowToModel(DataRow row)
        {
            N47_Photographer_Model model = new N47_Photographer_Model();
            if (row != null)
            {
				// NULL columns come back as DBNull, whose ToString is empty, so these checks skip
				// them and leave the model defaults in place.
				if(row["pr_id"].ToString()!= string.Empty)
				{
					model.pr_id = new Guid(row["pr_id"].ToString());
				}
				if(row["pr_pid"].ToString()!= string.Empty)
				{
					model.pr_pid = new Guid(row["pr_pid"].ToString());
				}
				if(row["pr_uid"].ToString()!= string.Empty)
				{
					model.pr_uid = new Guid(row["pr_uid"].ToString());
				}
				if(row["pr_number"].ToString()!= string.Empty)
				{
                    // int.Parse throws if pr_number holds non-integer text.
                    model.pr_number = int.Parse(row["pr_number"].ToString());
				}
                if (row["pr_date"].ToString() != string.Empty)
                {
                    model.pr_date = DateTime.Parse(row["pr_date"].ToString());
                }
				// The note is copied without a check, so NULL becomes an empty string.
				model.pr_note = row["pr_note"].ToString();
				if(row["pr_index"].ToString()!= string.Empty)
				{
                    model.pr_index = int.Parse(row["pr_index"].ToString());
				}
				if(row["pr_complete"].ToString()!= string.Empty)
				{
					// Only "1" or "true" in any casing counts as complete; other non-empty text,
					// such as "0", sets false.
					if((row["pr_complete"].ToString()=="1")||(row["pr_complete"].ToString().ToLower()=="true"))
					{
					model.pr_complete = true;
					}
					else
					{
						model.pr_complete = false;
					}
				}
                // When pr_completeDate is NULL, the property is left unset instead of being
                // parsed.
                if (row["pr_completeDate"].ToString() != string.Empty)
                {
                    model.pr_completeDate = DateTime.Parse(row["pr_completeDate"].ToString());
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
		public List<N47_Photographer_Model> DataTableToList(DataTable dt)
        {
            List<N47_Photographer_Model> result = new List<N47_Photographer_Model>();
            // An empty table returns null rather than an empty list.
            if (dt.Rows.Count == 0)
                return null;
            foreach (DataRow row in dt.Rows)
            {
                result.Add(DataRowToModel(row));
            }
            return result;
        }




        public List<N47_Photographer_Model> GetProjectPhotographer(Guid p_key)
        {
            string strWhere = String.Format("{0}=@{0}", N47_Photographer_DAL.pr_pid);
            // Every photographer row of the project, or null when there are none.
            return DataTableToList(service.GetWhereData(strWhere, new SqlParameter[] { GetParam(N47_Photographer_DAL.pr_pid, p_key) }));
        }
        public int DeleteProject(Guid p_id, SqlTransaction tran)
        {
            // Deletes all photographer rows of the project inside the caller's transaction.
            return service.DeleteWhereData(string.Format("{0}=@{0}", N47_Photographer_DAL.pr_pid), tran, new SqlParameter[] { service.GetParam(N47_Photographer_DAL.pr_pid, p_id) });
        }
        public int DeleteNotInKey(Guid p_id,string[] keys,SqlTransaction tran)
        {
            // An empty array would produce an invalid "not in ()" clause, so it throws instead.
            if(keys.Length == 0)
            {
                throw new Exception("DeleteNotInKey 出现空数组");
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(service.GetParam(N47_Photographer_DAL.pr_pid, p_id));
            StringBuilder strinfilter = new StringBuilder();
            for (int i = 0; i < keys.Length; i++)
            {
                // Keys become @notInKey0, @notInKey1 and so on, joined by commas with none after
                // the last; a null key is sent as an empty string.
                string paramName = string.Format("@notInKey{0}", i);
                strinfilter.Append(paramName);
                parameters.Add(new SqlParameter(paramName, keys[i] ?? string.Empty));
                if(i!= keys.Length-1)
                {
                    strinfilter.Append(',');
                }
            }
            // Removes the project's rows whose id is not among keys and returns the count from
            // DeleteWhereData.
            return service.DeleteWhereData(string.Format("{0}=@{0} and {1} not in ({2})", N47_Photographer_DAL.pr_pid, N47_Photographer_DAL.pr_id, strinfilter.ToString()), tran, parameters.ToArray());
        }
        public N47_Photographer_Model GetProjectEmployee(Guid p_id, Guid p_userid, SqlTransaction tran)
        {
            DataTable dt;
            string strWhere = "";
            strWhere += String.Format("{0}=@{0}", N47_Photographer_DAL.pr_pid);
            strWhere += " AND ";
            strWhere += String.Format("{0}=@{0}", N47_Photographer_DAL.pr_uid);
            // Matches on project and user within the given transaction; if several rows match,
            // only the first becomes the model, and null means no match.
            dt = service.GetWhereData(tran, strWhere, new SqlParameter[] {GetParam(N47_Photographer_DAL.pr_pid,p_id),GetParam(N47_Photographer_DAL.pr_uid,p_userid)});
            if (dt.Rows.Count > 0)
            {
                return DataRowToModel(dt.Rows[0]);
            }
            return null;
        }
        public bool isExistNotComplete(Guid pid)
        {
            string strWhere = string.Format("{0} = @{0} AND {1}=@{1}", N47_Photographer_DAL.pr_pid, N47_Photographer_DAL.pr_complete);
            // Checks for any row of the project whose pr_complete equals false; the if simply
            // returns that same boolean.
            if (service.isExist(strWhere, new SqlParameter[] { GetParam(N47_Photographer_DAL.pr_pid, pid),GetParam(N47_Photographer_DAL.pr_complete,false) }))           //如果结果为ture
            {
                return true;
            }
            return false;
        }
	}
}
