/*
 * Business-layer access to servicer records, each linked to a parent id (s_pid) and a user id
 * (s_uid) and carrying a completion flag. Most methods build a parameterized WHERE clause from the
 * DAL's column-name constants and pass it, with values from GetParam, to the shared DAL instance.
 * Query results come back as DataTables and are turned into models by DataRowToModel, or by
 * DataTableToList for several rows. Overloads that take a SqlTransaction let a caller run several
 * steps in one transaction, such as DeleteNotInKey followed by Add.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using SB_DAL;
using SB_Model;
using SB_DBUtility;
using SB_Common;

namespace SB_BLL
{
    public class N47_Servicer_BLL
    {
        /// <summary>
        /// The only state in this class: one DAL instance that every method uses.
        /// </summary>
        private readonly N47_Servicer_DAL service = new N47_Servicer_DAL();
        public SqlParameter GetParam(string ColumnName, object value)
        {
            return service.GetParam(ColumnName, value);
        }

        public bool Add(N47_Servicer_Model model)
        {
            // A null transaction means the DAL runs the insert outside any transaction.
            return service.Add(model,null);
        }
        public bool Add(N47_Servicer_Model model,SqlTransaction tran)
        {
            return service.Add(model, tran);
        }
        public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }
        public bool Update(N47_Servicer_Model model)
        {
            return service.Update(model,null);
        }
        /// <summary>
        /// One key is parsed with new Guid, which throws on a string that is not a GUID, and the
        /// boolean result is mapped to 1 or 0. Any other count, including zero keys, goes to
        /// DeleteList, and its count is returned unchanged.
        /// </summary>
        public int Delete(params string[] keys)
        {
            if (keys.Length == 1)
            {
                if (!service.DeleteItem(new Guid(keys[0])))
                {
                    return 0;
                }
                return 1;
            }
            return service.DeleteList(keys);
        }

  
        public bool isExist(string columnName, object value)
        {
            // columnName is written into the SQL text as both the column and the parameter name,
            // so it must be a real column identifier. For example, "s_uid" gives "s_uid = @s_uid".
            return service.isExist(string.Format("{0} = @{0}", columnName), service.GetParam(columnName, value));
        }

        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        }
        public N47_Servicer_Model GetModel(Guid key)
        {
            DataTable dt = service.GetWhereData(string.Format("{0}=@{0}", N47_Servicer_DAL.s_id), service.GetParam(N47_Servicer_DAL.s_id, key));
            // Exactly one row yields a model and no rows yields null. More than one row throws,
            // because s_id is expected to be unique.
            if (dt.Rows.Count == 1)
            {
                return DataRowToModel(dt.Rows[0]);
            }
            if (dt.Rows.Count > 1)
            {
                throw new Exception("主键查询出现多个结果数据库设计有误！");
            }
            return null;
        }

        public N47_Servicer_Model DataRowToModel(DataRow row)
        {
            if (row != null)
            {
                N47_Servicer_Model model = new N47_Servicer_Model();
                // DBNull.ToString() returns an empty string, so each empty check skips NULL
                // columns and leaves the model's default value.
                if (row["s_id"].ToString() != string.Empty)
                {
                    model.s_id = new Guid(row["s_id"].ToString());
                }

                if (row["s_pid"].ToString() != string.Empty)
                {
                    model.s_pid = new Guid(row["s_pid"].ToString());
                }

                if (row["s_uid"].ToString() != string.Empty)
                {
                    model.s_uid = new Guid(row["s_uid"].ToString());
                }

                if (row["s_date"].ToString() != string.Empty)
                {
                    model.s_date = DateTime.Parse(row["s_date"].ToString());
                }

                model.s_note = row["s_note"].ToString();

                if (row["s_index"].ToString() != string.Empty)
                {
                    model.s_index = int.Parse(row["s_index"].ToString());
                }
                if (row["s_complete"].ToString() != string.Empty)
                {
                    // A stored bit comes back as "True" or "False". Both "1" and any casing of
                    // "true" count as complete; every other non-empty value sets false.
                    if ((row["s_complete"].ToString() == "1") || (row["s_complete"].ToString().ToLower() == "true"))
                    {
                        model.s_complete = true;
                    }
                    else
                    {
                        model.s_complete = false;
                    }
                }
                if (row["s_completeDate"].ToString() != string.Empty)
                {
                    model.s_completeDate = DateTime.Parse(row["s_completeDate"].ToString());
                }
                return model;
            }
            return null;
        }

        public List<N47_Servicer_Model> DataTableToList(DataTable dt)
        {
            List<N47_Servicer_Model> modelList = new List<N47_Servicer_Model>();
            // With no rows this returns null rather than the empty list, so callers must check for
            // null.
            if (dt.Rows.Count == 0)
            {
                return null;
            }

            foreach (DataRow row in dt.Rows)
            {
                N47_Servicer_Model model = DataRowToModel(row);
                modelList.Add(model);
            }

            return modelList;
        }

        public List<N47_Servicer_Model> GetProjectServicer(Guid p_key)
        {
            return DataTableToList(service.GetWhereData(string.Format("{0}=@{0}", N47_Servicer_DAL.s_pid), service.GetParam(N47_Servicer_DAL.s_pid, p_key)));
        }

        public int DeleteProject(Guid p_id, SqlTransaction tran)
        {
            return service.DeleteWhereData(string.Format("{0}=@{0}", N47_Servicer_DAL.s_pid), tran, service.GetParam(N47_Servicer_DAL.s_pid, p_id));
        }

        public int DeleteNotInKey(Guid p_id, string [] keys, SqlTransaction tran)
        {
            // An empty array would produce "not in ()", which is invalid SQL, so this throws
            // first.
            if (keys.Length == 0)
            {
                throw new Exception("DeleteNotInKey 出现空数组");
            }
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(service.GetParam(N47_Servicer_DAL.s_pid, p_id));
            StringBuilder str=new StringBuilder();
            // Builds the parameter list, for example three keys give
            // "@notInKey0,@notInKey1,@notInKey2". A null key is sent as DBNull.
            for (int i = 0; i < keys.Length; i++)
            {
                string keyName = "@notInKey" + i;
                str.Append(keyName);
                paramList.Add(new SqlParameter(keyName, (object)keys[i] ?? DBNull.Value));
                if (i != keys.Length - 1)
                {
                    str.Append(',');
                }
            }
            // Deletes the rows under p_id whose s_id is not among the keys, so the listed rows are
            // kept.
            return service.DeleteWhereData(string.Format("{0}=@{0} and {1} not in ({2})",
                N47_Servicer_DAL.s_pid,N47_Servicer_DAL.s_id,str.ToString())
                , tran, paramList.ToArray());
        }

        public N47_Servicer_Model GetProjectEmployee(Guid p_id,Guid p_userid,SqlTransaction tran)
        {
            DataTable dt = service.GetWhereData(tran,string.Format("{0}=@{0} AND {1}=@{1}", N47_Servicer_DAL.s_pid, N47_Servicer_DAL.s_uid),
                service.GetParam(N47_Servicer_DAL.s_pid, p_id),service.GetParam(N47_Servicer_DAL.s_uid,p_userid));
            // Returns the first matching row when there are several; unlike GetModel, duplicates
            // are not rejected.
            if (dt.Rows.Count > 0)
            {
                return DataRowToModel(dt.Rows[0]);
            }
            return null;
        }

        public bool isExistNotComplete(Guid pid)
        {
            // True when at least one row under pid has s_complete equal to false. Rows with a NULL
            // s_complete do not match this equality test.
            if (service.isExist(string.Format("{0} = @{0} AND {1}=@{1}", N47_Servicer_DAL.s_pid,N47_Servicer_DAL.s_complete),
                service.GetParam(N47_Servicer_DAL.s_pid, pid),service.GetParam(N47_Servicer_DAL.s_complete,false)))
            {
                return true;
            }
            return false;
        }
    }
}
