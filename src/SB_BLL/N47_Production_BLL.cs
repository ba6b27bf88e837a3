/*
 * Wraps N47_Production_DAL so callers can read and change production rows without building SQL
 * themselves. Each method hands its work to one shared DAL instance, passing WHERE clauses made
 * from the DAL's column-name constants plus matching SqlParameters. Rows that come back are turned
 * into N47_Production_Model objects by DataRowToModel, or into lists by DataTableToList. The
 * methods grouped under the project region filter on pn_pid, and most of them take a
 * SqlTransaction so they can run inside a caller's transaction.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using SB_DAL;
using SB_Model;
using SB_DBUtility;
namespace SB_BLL
{
	public class N47_Production_BLL
	{	 
		/// <summary>
		/// Every method of this object uses this one DAL instance.
		/// </summary>
		private readonly N47_Production_DAL service = new N47_Production_DAL();		
		public SqlParameter GetParam(string ColumnName,object value){ return service.GetParam(ColumnName, value);}
		/// <summary>
		/// Passes a null transaction, so the insert is not tied to any caller's transaction.
		/// </summary>
		public bool Add(N47_Production_Model model)
		{
			 return service.Add( model, null );
		}
		public bool Add(N47_Production_Model model,SqlTransaction tran)
		{
			 return service.Add( model,tran);
		}
		public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
		{
			 return service.PageingQuery(pageindex, pagesize, query, out count);
		}
		public bool Update(N47_Production_Model model)
		{
			 return service.Update( model, null );
		}
		/// <summary>
		/// One key is parsed with new Guid, which throws FormatException for a malformed string,
		/// and the bool result is turned into a count of 1 or 0. Any other count, zero included,
		/// goes to DeleteList as raw strings.
		/// </summary>
		public int Delete(params string[] keys)
		{
			 if(keys.Length==1)
			 {
			         if(service.DeleteItem(new Guid(keys[0]))){return 1;}
			         return 0;
			 }
			 else
			 {
			     return service.DeleteList(keys);	
			 }
		}
		public bool isExist(string columnName,object value)
		{
			// The column name is written into the SQL text and also names the parameter, so
			// "pn_note" gives "pn_note = @pn_note".
			return service.isExist(string.Format("{0} = @{0}",columnName),service.GetParam(columnName,value));
		}
		public DataTable QueryData(MyQuery query)
		{
			return service.QueryData(query);
		}
		public N47_Production_Model GetModel(Guid key)
		{
    		// The lookup is by pn_id. More than one matching row throws, and no match returns
    		// null.
    		DataTable temp = service.GetWhereData(
				string.Format("{0}=@{0}",N47_Production_DAL.pn_id),
				service.GetParam(N47_Production_DAL.pn_id,key)
				);
    		if(temp.Rows.Count==1)
    		{
    		  return DataRowToModel(temp.Rows[0]);
    		}
    		else if(temp.Rows.Count>1)
    		{
    		  throw new Exception("主键查询出现多个结果数据库设计有误！");
    		}
    		else
    		{   
    		  return null;
    		}
		}

		public N47_Production_Model DataRowToModel(DataRow row)
		{
			N47_Production_Model model=new N47_Production_Model();
			if (row != null)
			{
                
				// DBNull.ToString() returns an empty string, so each empty check leaves NULL
				// columns at the model's default value instead of parsing them.
				if(row["pn_id"].ToString()!=string.Empty)
				{
					model.pn_id=new Guid(row["pn_id"].ToString());
				}
				if(row["pn_pid"].ToString()!=string.Empty)
				{
					model.pn_pid=new Guid(row["pn_pid"].ToString());
				}
				if(row["pn_uid"].ToString()!=string.Empty)
				{
					model.pn_uid=new Guid(row["pn_uid"].ToString());
				}
				if(row["pn_date"].ToString()!=string.Empty)
				{
					// DateTime.Parse uses the current culture to read the column's string form.
					model.pn_date=DateTime.Parse(row["pn_date"].ToString());
				}
				// No empty check is made here, so a NULL note becomes an empty string.
				model.pn_note=row["pn_note"].ToString();
				if(row["pn_index"].ToString()!=string.Empty)
				{
					model.pn_index=int.Parse(row["pn_index"].ToString());
				}
				if(row["pn_complete"].ToString()!=string.Empty)
				{
					// "1" or any casing of "true" gives true. Any other non-empty value, such as
					// "0" or "False", gives false.
					if((row["pn_complete"].ToString()=="1")||(row["pn_complete"].ToString().ToLower()=="true"))
					{
						model.pn_complete=true;
					}
					else
					{
						model.pn_complete=false;
					}
				}

				return model;
			}
			else
			{return null;}
		}
		/// <summary>
		/// 将数据集转化为实体列表	  
		/// </summary>
		public List<N47_Production_Model> DataTableToList(DataTable dt)
		{
			List<N47_Production_Model> modelList = new List<N47_Production_Model>();
			// Returns null rather than an empty list when there are no rows, so callers must check
			// for null.
			if (dt.Rows.Count==0)
			{
				return null;
			}
			foreach (DataRow row in dt.Rows)
			{
				modelList.Add(DataRowToModel(row));
			}
			return modelList;
		}

        #region 扩展类,附带主键关联的数据

        /// <summary>
        /// 获取项目步骤结果List
        /// </summary>
        /// <param name="key">项目ID</param>
        public List<N47_Production_Model> GetProjectProduction(Guid key)
        {
            // Gets every row whose pn_pid equals the project key, or null when there are none (see
            // DataTableToList).
            DataTable dt = service.GetWhereData(
                string.Format("{0}=@{0}", N47_Production_DAL.pn_pid),
                service.GetParam(N47_Production_DAL.pn_pid, key)
                );
            return DataTableToList(dt);
        }

        /// <summary>
        /// 指定某些核验报告的结果
        /// </summary>
        public N47_Production_Model GetProjectProduction(Guid p_id, Guid p_userid,SqlTransaction tran)
        {

            // Filters on both project and user inside the given transaction. When several rows
            // match, only the first is returned.
            DataTable dt = service.GetWhereData(
                tran,
                string.Format("{0}=@{0} AND {1}=@{1}", N47_Production_DAL.pn_pid, N47_Production_DAL.pn_uid)
                , string.Empty
                , service.GetParam(N47_Production_DAL.pn_pid, p_id)
                , service.GetParam(N47_Production_DAL.pn_uid, p_userid)
                );
            if (dt.Rows.Count > 0)
            {
                return DataRowToModel(dt.Rows[0]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 删除项目步骤结果NotInKey
        /// </summary>
        public int DeleteNotInKey(Guid p_id, string[] keys, SqlTransaction tran)
        {
            // An empty key array throws here, before any SQL is built.
            if (keys.Length == 0)
            {
                throw new Exception("DeleteNotInKey 出现空数组");
            }
            var keystr = new StringBuilder();
            var paramList = new List<SqlParameter>();
            paramList.Add(service.GetParam(N47_Production_DAL.pn_pid, p_id));
            for (int i = 0; i < keys.Length; i++)
            {
                // Each key gets its own parameter. For three keys, keystr becomes
                // "@notinkey0,@notinkey1,@notinkey2", and each string is bound as given, with null
                // bound as DBNull.
                string paramName = String.Format("@notinkey{0}", i);
                keystr.Append(paramName);
                paramList.Add(new SqlParameter(paramName, (object)keys[i] ?? DBNull.Value));
                if (i != keys.Length - 1)
                {
                    keystr.Append(',');
                }
            }
            // Deletes the project's rows whose pn_id is not among the kept keys and returns the
            // DAL's count.
            return service.DeleteWhereData(
                string.Format("{0}=@{0} and {1} not in ({2})", N47_Production_DAL.pn_pid, N47_Production_DAL.pn_id, keystr.ToString()),
                tran,
                paramList.ToArray()
                );
        }

        /// <summary>
        /// Deletes every row whose pn_pid matches, inside the caller's transaction.
        /// </summary>
        public int DeleteProject(Guid p_id, System.Data.SqlClient.SqlTransaction tran)
        {
            return service.DeleteWhereData(
                string.Format("{0}=@{0}", N47_Production_DAL.pn_pid),
                tran,
                service.GetParam(N47_Production_DAL.pn_pid, p_id)
                );
        }
        #endregion
    }
}
