/*
 * Business logic for dispatch records that forwards to an N47_Dispatch_DAL instance and maps rows
 * to N47_Dispatch_Model. Besides single-record access, it works by the project key d_pid. It lists
 * a project's records, finds one record by project and user, deletes all of a project's records,
 * or deletes those whose d_id is outside a kept set. Members that take a SqlTransaction do not
 * open, commit or roll it back themselves; they only hand it to the DAL, so the caller controls
 * the outcome.
 */
using SB_Common;
using SB_Model;
using SB_DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using SB_DBUtility;

namespace SB_BLL
{
    /// <summary>
    /// 任务分配表 的业务逻辑类
    /// </summary>
    public class N47_Dispatch_BLL
    {
        public SqlParameter GetParam(string ColumnName, object value)
        {
            return service.GetParam(ColumnName, value);
        }
        readonly N47_Dispatch_DAL service = new N47_Dispatch_DAL();

        /// <summary>
        /// Passes null as the transaction; the overload below passes the caller's transaction
        /// through instead.
        /// </summary>
        public bool Add(N47_Dispatch_Model model)
        {
            return service.Add(model, null);
        }

        public bool Add(N47_Dispatch_Model model, SqlTransaction tran)
        {
            return service.Add(model, tran);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageindex">当前页,第一页为 1，第二页为 2，依次类推…</param>
        /// <param name="pagesize">页容量</param>
        /// <param name="query">查询条件</param>
        /// <param name="count">总行数(out)</param>
        /// <returns>绑定到grid的数据表</returns>
        public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }

        public bool Update(N47_Dispatch_Model model)
        {
            return service.Update(model, null);
        }
	
        /// <summary>
        /// A single key must be a Guid string and yields 1 or 0 from DeleteItem. Zero or several
        /// keys return DeleteList's result.
        /// </summary>
        public int Delete(params string[] keys)
        {
            if (keys.Length == 1)
            {
                if (service.DeleteItem(new Guid(keys[0])))
                    return 1;
                else
                    return 0;
            }
            return service.DeleteList(keys);
        }

        public bool isExist(string columnName, object value)
        {
            // For example, ("d_note", "x") produces "d_note = @d_note" with "x" bound to @d_note.
            return service.isExist(string.Format("{0} = @{0}", columnName), service.GetParam(columnName, value));
        }

        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        }

        /// <summary>
        /// 根据主键，查询到一个任务分配表模型
        /// </summary>
        public N47_Dispatch_Model GetModel(Guid key)
        {
            // One row maps to a model, several rows throw because d_id should be unique, and none
            // returns null.
            DataTable dt = service.GetWhereData(string.Format("{0}=@{0}", N47_Dispatch_DAL.d_id), service.GetParam(N47_Dispatch_DAL.d_id, key));
            if (dt.Rows.Count == 1)
                return DataRowToModel(dt.Rows[0]);
            else if (dt.Rows.Count > 1)
                throw new Exception("主键查询出现多个结果数据库设计有误！");
            else
                return null;
        }

        /// <summary>
        /// 把数据库的行，转换为一个数据模型  任务分配表
        /// </summary>
        public N47_Dispatch_Model DataRowToModel(DataRow row)
        {
            // d_complete is true for "1" or a case-insensitive "true". Any other non-empty text,
            // such as "0", gives false, and an empty (NULL) value leaves the model default.
            if (row != null)
            {
                N47_Dispatch_Model model = new N47_Dispatch_Model();
                if (row["d_id"].ToString() != string.Empty)
                {
                    model.d_id = new Guid(row["d_id"].ToString());
                }
                if (row["d_pid"].ToString() != string.Empty)
                {
                    model.d_pid = new Guid(row["d_pid"].ToString());
                }
                if (row["d_uid"].ToString() != string.Empty)
                {
                    model.d_uid = new Guid(row["d_uid"].ToString());
                }
                if (row["d_date"].ToString() != string.Empty)
                {
                    model.d_date = DateTime.Parse(row["d_date"].ToString());
                }
                model.d_note = row["d_note"].ToString();
                if (row["d_index"].ToString() != string.Empty)
                {
                    model.d_index = int.Parse(row["d_index"].ToString());
                }
                if (row["d_complete"].ToString() != string.Empty)
                {
                    if ((row["d_complete"].ToString() == "1") || (row["d_complete"].ToString().ToLower() == "true"))
                    {
                        model.d_complete = true;
                    }
                    else
                    {
                        model.d_complete = false;
                    }
                }
                return model;
            }
            return null;
        }

        /// <summary>
        /// 把数据表 装换为数据模型活列表
        /// </summary>
        public List<N47_Dispatch_Model> DataTableToList(DataTable dt)
        {
            List<N47_Dispatch_Model> modelList = new List<N47_Dispatch_Model>();
            // An empty table gives null, so GetProjectDispatch also returns null for a project
            // without records.
            if (dt.Rows.Count == 0)
                return null;
            foreach (DataRow row in dt.Rows)
            {
                modelList.Add(DataRowToModel(row));
            }
            return modelList;
        }

        public List<N47_Dispatch_Model> GetProjectDispatch(Guid key)
        {
            // Returns every dispatch record whose d_pid equals key.
            return DataTableToList(service.GetWhereData(string.Format("{0}=@{0}", N47_Dispatch_DAL.d_pid), service.GetParam(N47_Dispatch_DAL.d_pid, key)));
        }

        public N47_Dispatch_Model GetProjectDispatch(Guid p_id,Guid p_userid,SqlTransaction tran)
        {
            // Filters on both project and user within the caller's transaction; the third argument
            // is passed as string.Empty.
            DataTable dt = service.GetWhereData(tran, string.Format("{0}=@{0} AND {1}=@{1}", N47_Dispatch_DAL.d_pid, N47_Dispatch_DAL.d_uid),string.Empty,
                service.GetParam(N47_Dispatch_DAL.d_pid, p_id), service.GetParam(N47_Dispatch_DAL.d_uid, p_userid));

            // When several rows match, only the first one is mapped.
            if (dt.Rows.Count > 0)
                return DataRowToModel(dt.Rows[0]);
            return null;
        }

        public int DeleteNotInKey(Guid p_id,string[] keys, SqlTransaction tran)
        {
            // An empty array would produce "not in ()", which SQL rejects, so it is refused before
            // any SQL is built.
            if (keys.Length == 0)
            {
                throw new Exception("DeleteNotInKey 出现空数组");
            }
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(GetParam(N47_Dispatch_DAL.d_pid, p_id));
            StringBuilder sb = new StringBuilder();
            // Each key gets its own numbered parameter. For two keys, the list is
            // "@notInKey0,@notInKey1", and the condition reads "d_pid=@d_pid and d_id not in
            // (@notInKey0,@notInKey1)", with the column names taken from the N47_Dispatch_DAL
            // constants.
            for (int i = 0; i < keys.Length; i++)
            {
                string keyName = string.Format("@notInKey{0}", i);
                sb.Append(keyName);
                // A null key is bound as DBNull.Value instead of a null parameter value.
                paramList.Add(new SqlParameter(keyName, (object)keys[i] ?? DBNull.Value));
                // The comma goes between entries only, never after the last one.
                if (i != keys.Length - 1)
                {
                    sb.Append(',');
                }
            }

            // Only rows of project p_id are affected; the DAL's count for the delete is returned.
            return service.DeleteWhereData(string.Format("{0}=@{0} and {1} not in ({2})", N47_Dispatch_DAL.d_pid, N47_Dispatch_DAL.d_id, sb.ToString()),tran ,paramList.ToArray());
        }

        public int DeleteProject(Guid p_id,SqlTransaction tran)
        {
            // Removes every dispatch record of the project within the caller's transaction and
            // returns the DAL's count.
            return service.DeleteWhereData(string.Format("{0}=@{0}", N47_Dispatch_DAL.d_pid), tran, GetParam(N47_Dispatch_DAL.d_pid, p_id));
        }
    }
}
