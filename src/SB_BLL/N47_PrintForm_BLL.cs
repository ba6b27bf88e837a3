/*
 * Serves print-form rows through one N47_PrintForm_DAL instance and maps DataTable rows into
 * N47_PrintForm_Model objects. Adding, updating, deleting, paging and existence checks forward to
 * the data layer. GetModel looks up a single row by pf_id and passes it through DataRowToModel,
 * and DataTableToList applies the same mapping to a whole table. ExecuteScalar lets callers run
 * their own SQL text through the same data layer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using SB_DAL;
using SB_Model;
using SB_DBUtility;
using SB_Common;
using System.Data.Common;

namespace SB_BLL
{
    public class N47_PrintForm_BLL
    {
        /// <summary>
        /// Each instance owns its own data-layer object, used by every member.
        /// </summary>
        private readonly N47_PrintForm_DAL service = new N47_PrintForm_DAL();

        public SqlParameter GetParam(string ColumnName, object value)
        {
            // GetModel and isExist write the parameter as @ plus the column and pass only this
            // result, so they rely on it using that name.
            return service.GetParam(ColumnName, value);
        } 

        public bool Add(N47_PrintForm_Model model)
        {
            // Passing null keeps the insert out of any caller transaction; the overload below
            // accepts one.
            return service.Add(model, null);
        }
        public bool Add(N47_PrintForm_Model model, SqlTransaction tran)
        {
            return service.Add(model, tran);
        }

        public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }

        public bool Update(N47_PrintForm_Model model)
        {
            // Update always passes a null transaction.
            return service.Update(model, null);
        }

        public int Delete(params string[] keys)
        {
            // One key must be GUID text, or new Guid throws, and DeleteItem's bool becomes 1 or 0;
            // any other number of keys goes to DeleteList.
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
            // columnName is written into the SQL text unchanged; "pf_name" yields "pf_name =
            // @pf_name".
            string strWhere = string.Format("{0} = @{0}", columnName);
            return service.isExist(strWhere, new SqlParameter[] { GetParam(columnName, value) });           //是否以这个字段，找到其他IDKey值
        }

        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        } 

        public N47_PrintForm_Model GetModel(Guid key)
        {
            DataTable dt;
            string strWhere = String.Format("{0}=@{0}", N47_PrintForm_DAL.pf_id);
            dt = service.GetWhereData(strWhere, new SqlParameter[] { GetParam(N47_PrintForm_DAL.pf_id, key) });
            // One row gives a model and none gives null. Several rows on the key throw as a design
            // error.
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
        public N47_PrintForm_Model DataRowToModel(DataRow row)
        {
            N47_PrintForm_Model model = new N47_PrintForm_Model();
            if (row != null)
            {
                // NULL columns arrive as DBNull with an empty ToString, so the checked fields keep
                // their defaults instead of failing to parse.
                if (row["pf_id"].ToString() != string.Empty)
                {
                    model.pf_id = new Guid(row["pf_id"].ToString());
                }
                if (row["pf_pid"].ToString() != string.Empty)
                {
                    model.pf_pid = new Guid(row["pf_pid"].ToString());
                }
                if (row["pf_index"].ToString() != string.Empty)
                {
                    model.pf_index = int.Parse(row["pf_index"].ToString());
                }
                // These text fields are copied without checks, so a NULL becomes an empty string
                // rather than null.
                model.pf_number = row["pf_number"].ToString();
                model.pf_name = row["pf_name"].ToString();
                model.pf_size = row["pf_size"].ToString();
                model.pf_amount = row["pf_amount"].ToString();
                model.pf_sumAmout = row["pf_sumAmout"].ToString();
                model.pf_cover = row["pf_cover"].ToString();
                model.pf_insidePages = row["pf_insidePages"].ToString();
                model.pf_other = row["pf_other"].ToString();
                model.pf_bindingStyle = row["pf_bindingStyle"].ToString();
                model.pf_delivery = row["pf_delivery"].ToString();
                model.pf_deliveryMode = row["pf_deliveryMode"].ToString();
                model.pf_note = row["pf_note"].ToString();
                if (row["pf_cdate"].ToString() != string.Empty)
                {
                    model.pf_cdate = DateTime.Parse(row["pf_cdate"].ToString());
                }
                // Convert.ToDecimal on the text follows the current culture, so the stored decimal
                // format must parse under it; an empty value is skipped.
                if (row["pf_money"].ToString() != string.Empty)
                {
                    model.pf_money = Convert.ToDecimal(row["pf_money"].ToString());
                }
                if (row["pf_moneyP"].ToString() != string.Empty)
                {
                    model.pf_moneyP = Convert.ToDecimal(row["pf_moneyP"].ToString());
                }
                model.pf_ProcessingCompany = row["pf_ProcessingCompany"].ToString();

                return model;
            }
            return null;
        }

        /// <summary>
        /// 把一个DataTable数据集转为实体集合
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<N47_PrintForm_Model> DataTableToList(DataTable dt)
        {
            List<N47_PrintForm_Model> result = new List<N47_PrintForm_Model>();
            // An empty table returns null, not an empty list.
            if (dt.Rows.Count == 0)
                return null;
            foreach (DataRow row in dt.Rows)
            {
                result.Add(DataRowToModel(row));
            }
            return result;
        }

        public object ExecuteScalar(string sql, SqlParameter[] sqlParameter)
        {
            // Hands the caller's SQL text and parameters to the data layer and returns its scalar
            // result unchanged.
            return service.ExecuteScalar(sql, sqlParameter);
        }
    }
}
