/*
 * Business layer for delivery-note detail rows. Most methods pass straight to one shared
 * N47_DeliveryNoteDetails_DAL instance. The class adds conversion of DataRow results into
 * N47_DeliveryNoteDetails_Model objects, plus two operations keyed by the parent note id. GetModel
 * and DataTableToList both go through DataRowToModel, which reads columns by name, so any table
 * passed to them must contain all of those columns. DeliveryNoteDetails joins details to projects
 * and computes a line total in SQL, while DeleteDeliveryNoteDetails removes a note's details
 * inside the caller's transaction.
 */
using SB_Common;
using SB_Model;
using SB_DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using SB_DBUtility;

namespace SB_BLL
{
    public class N47_DeliveryNoteDetails_BLL
    {
        public SqlParameter GetParam(string ColumnName, object value)
        {
            return service.GetParam(ColumnName, value);
        }
        /// <summary>
        /// Field initialisers run before any method can be called, so declaring this after GetParam
        /// is harmless.
        /// </summary>
        readonly N47_DeliveryNoteDetails_DAL service = new N47_DeliveryNoteDetails_DAL();

        /// <summary>
        /// Passes a null transaction, so the insert is not enlisted in any caller transaction.
        /// </summary>
        public bool Add(N47_DeliveryNoteDetails_Model model)
        {
            return service.Add(model, null);
        }

        public bool Add(N47_DeliveryNoteDetails_Model model, SqlTransaction tran)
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

        public bool Update(N47_DeliveryNoteDetails_Model model)
        {
            return service.Update(model, null);
        }
	
        /// <summary>
        /// With exactly one key, that key must parse as a Guid or the Guid constructor throws, and
        /// the boolean result becomes 1 or 0. Any other number of keys, including zero, goes to
        /// DeleteList, and its result is returned as is.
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
            // The column name serves as both column and parameter name, e.g. "dnd_unit" gives the
            // condition "dnd_unit = @dnd_unit".
            return service.isExist(string.Format("{0} = @{0}", columnName), service.GetParam(columnName, value));
        }

        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        }

        /// <summary>
        /// 根据主键，查询到一个数据模型
        /// </summary>
        public N47_DeliveryNoteDetails_Model GetModel(Guid key)
        {
            DataTable dt = service.GetWhereData(string.Format("{0}=@{0}", N47_DeliveryNoteDetails_DAL.dnd_id), service.GetParam(N47_DeliveryNoteDetails_DAL.dnd_id, key));
            // A key lookup should match one row: more than one row throws, and none returns null.
            if (dt.Rows.Count == 1)
                return DataRowToModel(dt.Rows[0]);
            else if (dt.Rows.Count > 1)
                throw new Exception("主键查询出现多个结果数据库设计有误！");
            else
                return null;
        }

        public N47_DeliveryNoteDetails_Model DataRowToModel(DataRow row)
        {
            if (row != null)
            {
                N47_DeliveryNoteDetails_Model model = new N47_DeliveryNoteDetails_Model();
                // DBNull.ToString() returns an empty string, so NULL columns leave the model
                // property at its default value.
                if (row["dnd_id"].ToString() != string.Empty)
                {
                    model.dnd_id = new Guid(row["dnd_id"].ToString());
                }
                if (row["dnd_dnid"].ToString() != string.Empty)
                {
                    model.dnd_dnid = new Guid(row["dnd_dnid"].ToString());
                }
                if (row["dnd_index"].ToString() != string.Empty)
                {
                    // dnd_index and dnd_quantity are parsed as int, so a stored value with a
                    // fraction or outside the int range throws.
                    model.dnd_index = int.Parse(row["dnd_index"].ToString());
                }
                if (row["dnd_pid"].ToString() != string.Empty)
                {
                    model.dnd_pid = new Guid(row["dnd_pid"].ToString());
                }
                // Text columns are copied directly, so a NULL becomes an empty string rather than
                // null.
                model.dnd_spe = row["dnd_spe"].ToString();
                model.dnd_unit = row["dnd_unit"].ToString();
                if (row["dnd_quantity"].ToString() != string.Empty)
                {
                    model.dnd_quantity = int.Parse(row["dnd_quantity"].ToString());
                }
                if (row["dnd_unitPrice"].ToString() != string.Empty)
                {
                    model.dnd_unitPrice = decimal.Parse(row["dnd_unitPrice"].ToString());
                }
                return model;
            }
            return null;
        }

        public List<N47_DeliveryNoteDetails_Model> DataTableToList(DataTable dt)
        {
            List<N47_DeliveryNoteDetails_Model> modelList = new List<N47_DeliveryNoteDetails_Model>();
            // An empty table yields null rather than an empty list, so callers must check for
            // null.
            if (dt.Rows.Count == 0)
                return null;
            foreach (DataRow row in dt.Rows)
            {
                modelList.Add(DataRowToModel(row));
            }
            return modelList;
        }

        public DataTable DeliveryNoteDetails(Guid dn_id)
        {
            MyFrom from = new MyFrom(N47_DeliveryNoteDetails_DAL.TableName);
            // Because this is an inner join, detail rows whose dnd_pid matches no project row are
            // left out of the result.
            from.FastInnerJoin(N47_DeliveryNoteDetails_DAL.TableName, N47_Project_DAL.TableName, N47_DeliveryNoteDetails_DAL.dnd_pid, N47_Project_DAL.p_id);
            MyQuery query = new MyQuery(from);

            query.AddColumn(N47_DeliveryNoteDetails_DAL.dnd_id);
            query.AddColumn(N47_Project_DAL.p_index);
            query.AddColumn(N47_Project_DAL.p_name);
            query.AddColumn(N47_DeliveryNoteDetails_DAL.dnd_pid);
            query.AddColumn(N47_DeliveryNoteDetails_DAL.dnd_spe);
            query.AddColumn(N47_DeliveryNoteDetails_DAL.dnd_unit);
            query.AddColumn(N47_DeliveryNoteDetails_DAL.dnd_quantity);
            query.AddColumn(N47_DeliveryNoteDetails_DAL.dnd_unitPrice);
            // NULL quantity or price counts as 0, and the product is rounded to two places. For
            // example, 3 × 2.345 = 7.035 becomes 7.04.
            query.AddColumn(string.Format("round(isNull({0},0) * isNull({1},0),2) as dnd_sumPrice", N47_DeliveryNoteDetails_DAL.dnd_quantity, N47_DeliveryNoteDetails_DAL.dnd_unitPrice));

            query.AddOrder(N47_DeliveryNoteDetails_DAL.dnd_index);

            // Restricts the result to the details of the note whose id is dn_id.
            query.AddParam(GetParam(N47_DeliveryNoteDetails_DAL.dnd_dnid, dn_id), OperType.Equals);

            return QueryData(query);
        }

        public int DeleteDeliveryNoteDetails(Guid dn_id, SqlTransaction tran)
        {
            // Deletes every detail row of the given note within tran and returns DeleteWhereData's
            // result.
            return service.DeleteWhereData(string.Format("{0} = @{0}", N47_DeliveryNoteDetails_DAL.dnd_dnid), tran, GetParam(N47_DeliveryNoteDetails_DAL.dnd_dnid, dn_id));
        }

        
    }
}
