/*
 * Business-logic layer for customers that forwards nearly every call to one N47_Customer_DAL
 * instance and turns its DataTable results into N47_Customer_Model objects. Writes, paging,
 * existence checks and queries pass straight through. GetModel looks up one row by c_id and maps
 * it with DataRowToModel. DataTableToList applies the same mapping to every row of a table.
 */
using SB_Common;
using SB_Model;
using SB_DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SB_DBUtility;

namespace SB_BLL
{
    public class N47_Customer_BLL
    {
        /// <summary>
        /// Uses the DAL field declared below; instance field initializers run before any method can
        /// be called, so declaring it after this method is harmless.
        /// </summary>
        public SqlParameter GetParam(string ColumnName, object value)
        {
            return service.GetParam(ColumnName, value);
        }
        readonly N47_Customer_DAL service = new N47_Customer_DAL();

        /// <summary>
        /// Passes null as the transaction argument and returns the DAL's success flag.
        /// </summary>
        public bool Add(N47_Customer_Model model)
        {
            return service.Add(model, null);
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

        public bool Update(N47_Customer_Model model)
        {
            return service.Update(model, null);
        }
	
        /// <summary>
        /// A single key takes the DeleteItem path and must be a Guid string, otherwise new Guid
        /// throws FormatException; its bool result becomes 1 or 0. Any other count, including zero
        /// keys, goes to DeleteList, and its return value is passed back unchanged.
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
            return service.isExist(string.Format("{0} = @{0}", columnName), service.GetParam(columnName, value));
        }

        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        }

        /// <summary>
        /// 根据主键，查询到一个数据模型
        /// </summary>
        public N47_Customer_Model GetModel(Guid key)
        {
            // Primary-key lookup: exactly one row maps to a model, more than one row means the key
            // is not unique and throws, and no row returns null.
            DataTable dt = service.GetWhereData(string.Format("{0}=@{0}", N47_Customer_DAL.c_id), service.GetParam(N47_Customer_DAL.c_id, key));
            if (dt.Rows.Count == 1)
                return DataRowToModel(dt.Rows[0]);
            else if (dt.Rows.Count > 1)
                throw new Exception("主键查询出现多个结果数据库设计有误！");
            else
                return null;
        }

        /// <summary>
        /// A null row gives null. DBNull.ToString() is an empty string, so the empty checks leave
        /// c_id, c_udate and c_index at their model defaults for NULL columns, while text columns
        /// become empty strings. A non-empty value in the wrong format throws; for example, c_index
        /// "abc" fails in int.Parse.
        /// </summary>
        public N47_Customer_Model DataRowToModel(DataRow row)
        {
            if (row != null)
            {
                N47_Customer_Model model = new N47_Customer_Model();
                if (row["c_id"].ToString() != string.Empty)
                {
                    model.c_id = new Guid(row["c_id"].ToString());
                }
                model.c_name = row["c_name"].ToString();
                model.c_linkman = row["c_linkman"].ToString();
                model.c_tel = row["c_tel"].ToString();
                model.c_qq = row["c_qq"].ToString();
                model.c_contact = row["c_contact"].ToString();
                model.c_note = row["c_note"].ToString();
                if (row["c_udate"].ToString() != string.Empty)
                {
                    model.c_udate = DateTime.Parse(row["c_udate"].ToString());
                }
                if (row["c_index"].ToString() != string.Empty)
                {
                    model.c_index = int.Parse(row["c_index"].ToString());
                }
                model.c_address = row["c_address"].ToString();
                return model;
            }
            return null;
        }

        public List<N47_Customer_Model> DataTableToList(DataTable dt)
        {
            List<N47_Customer_Model> modelList = new List<N47_Customer_Model>();
            // An empty table returns null rather than an empty list, so callers must check for
            // null before iterating.
            if (dt.Rows.Count == 0)
                return null;
            foreach (DataRow row in dt.Rows)
            {
                modelList.Add(DataRowToModel(row));
            }
            return modelList;
        }

    }

}
