/*
 * Delivery-note business logic that wraps an N47_DeliveryNote_DAL instance and saves a note
 * together with its detail lines in one SQL transaction. Add(model, JsonArray) and Update(model,
 * JsonArray) open their own connection from WebConnection.ConnectionString and write the header
 * through the DAL. They then build one N47_DeliveryNoteDetails_Model per JSON element and store
 * each through N47_DeliveryNoteDetails_BLL on the same transaction. A false result or any
 * exception rolls the whole set back and returns false, so a header is not committed without its
 * lines. The remaining members pass through to the DAL or map DataRows to models.
 */
using SB_Common;
using SB_Model;
using SB_DAL;
using System;
using System.Collections.Generic;
using System.Data;
using Jayrock.Json;
using SB_DBUtility;
using System.Data.SqlClient;

namespace SB_BLL
{
    public class N47_DeliveryNote_BLL
    {
        public SqlParameter GetParam(string ColumnName, object value)
        {
            return service.GetParam(ColumnName, value);
        }
        readonly N47_DeliveryNote_DAL service = new N47_DeliveryNote_DAL();

        public bool Add(N47_DeliveryNote_Model dnModel,JsonArray array)
        {
            // The connection is disposed when the using block ends, on every return path,
            // including the one from the catch block.
            using (SqlConnection sqlConn = new SqlConnection(WebConnection.ConnectionString))
            {
                sqlConn.Open();
                // The header and every detail insert share this transaction, and nothing is
                // committed until the loop has finished.
                SqlTransaction tran = sqlConn.BeginTransaction();
                try
                {
                    // The header is written first. Each detail copies dnModel.dn_id, so the caller
                    // must set dn_id before calling.
                    if (!service.Add(dnModel, tran))
                    {
                        tran.Rollback();
                        return false;
                    }

                    N47_DeliveryNoteDetails_BLL dndBll = new N47_DeliveryNoteDetails_BLL();

                    // Each element must be a JsonObject with id, spe, unit, number and price keys.
                    // A non-object element leaves jo null, so the next access throws, which ends
                    // in the catch block with a false result.
                    for (int i = 0; i < array.Count; i++)
                    {
                        JsonObject jo = array[i] as JsonObject;
                        
                        // The id key holds the Guid stored in dnd_pid; an id that is not a Guid
                        // throws FormatException.
                        Guid pid = new Guid(jo["id"].ToString());
                        string index = jo["index"].ToString();
                        string spe = jo["spe"].ToString();
                        string unit = jo["unit"].ToString();
                        // number and price are parsed from their string form; for example, "3"
                        // gives 3 and "12.5" gives 12.5m. Convert.ToDecimal uses the current
                        // culture, so the decimal separator in the JSON must match it.
                        int number = Convert.ToInt32(jo["number"].ToString());
                        decimal price = Convert.ToDecimal(jo["price"].ToString());

                        N47_DeliveryNoteDetails_Model model = new N47_DeliveryNoteDetails_Model();
                        // Each line gets a fresh id, and only dnd_dnid ties it to the header.
                        model.dnd_id = Guid.NewGuid();
                        model.dnd_dnid = dnModel.dn_id;
                        model.dnd_pid = pid;
                        model.dnd_spe = spe;
                        model.dnd_unit = unit;
                        model.dnd_quantity = number;
                        model.dnd_unitPrice = price;
                        // A failed line insert discards the header and all lines inserted before
                        // it.
                        if (!dndBll.Add(model,tran))
                        {
                            tran.Rollback();
                            return false;
                        }
                    }

                    // Commit is reached only when the header and every line succeeded; an empty
                    // array commits the header alone.
                    tran.Commit();
                    return true;
                }
                catch (Exception)
                {
                    // Rollback can itself throw, for example when the transaction has already
                    // completed. That error is swallowed so the method still returns false.
                    try
                    {
                        tran.Rollback();
                    }
                    catch
                    {

                    }
                    
                    return false;
                }
            }

            
        }


        /// <summary>
        /// Overload for callers that already hold a transaction, so the header insert can join a
        /// larger unit of work that the caller commits.
        /// </summary>
        public bool Add(N47_DeliveryNote_Model model,SqlTransaction tran)
        {
            return service.Add(model,tran);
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

        public bool Update(N47_DeliveryNote_Model model)
        {
            return service.Update(model, null);
        }
	
        /// <summary>
        /// One key is parsed as a Guid and deleted with DeleteItem, returning 1 or 0. Zero or
        /// several keys go to DeleteList, and its result is returned.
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
            // Builds a condition such as "dn_number = @dn_number" from the column name and binds
            // the value to the parameter of that name.
            return service.isExist(string.Format("{0} = @{0}", columnName), service.GetParam(columnName, value));
        }

        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        }

        /// <summary>
        /// 根据主键，查询到一个数据模型
        /// </summary>
        public N47_DeliveryNote_Model GetModel(Guid key)
        {
            // Exactly one row maps to a model, several rows throw because dn_id is expected to be
            // unique, and no row returns null.
            DataTable dt = service.GetWhereData(string.Format("{0}=@{0}", N47_DeliveryNote_DAL.dn_id), service.GetParam(N47_DeliveryNote_DAL.dn_id, key));
            if (dt.Rows.Count == 1)
                return DataRowToModel(dt.Rows[0]);
            else if (dt.Rows.Count > 1)
                throw new Exception("主键查询出现多个结果数据库设计有误！");
            else
                return null;
        }

        /// <summary>
        /// A null row gives null. dn_id, dn_index, dn_customer, dn_date and dn_uid are parsed only
        /// when the column text is not empty, so NULL columns keep the model defaults. A non-empty
        /// value in the wrong format throws from the Guid constructor, int.Parse or DateTime.Parse.
        /// </summary>
        public N47_DeliveryNote_Model DataRowToModel(DataRow row)
        {
            if (row != null)
            {
                N47_DeliveryNote_Model model = new N47_DeliveryNote_Model();
                if (row["dn_id"].ToString() != string.Empty)
                {
                    model.dn_id = new Guid(row["dn_id"].ToString());
                }
                model.dn_number = row["dn_number"].ToString();
                if (row["dn_index"].ToString() != string.Empty)
                {
                    model.dn_index = int.Parse(row["dn_index"].ToString());
                }
                if (row["dn_customer"].ToString() != string.Empty)
                {
                    model.dn_customer = new Guid(row["dn_customer"].ToString());
                }
                model.dn_address = row["dn_address"].ToString();
                model.dn_delivery = row["dn_delivery"].ToString();
                if (row["dn_date"].ToString() != string.Empty)
                {
                    model.dn_date = DateTime.Parse(row["dn_date"].ToString());
                }
                if (row["dn_uid"].ToString() != string.Empty)
                {
                    model.dn_uid = new Guid(row["dn_uid"].ToString());
                }
                model.dn_note = row["dn_note"].ToString();
                return model;
            }
            return null;
        }

        public List<N47_DeliveryNote_Model> DataTableToList(DataTable dt)
        {
            List<N47_DeliveryNote_Model> modelList = new List<N47_DeliveryNote_Model>();
            // No rows yields null, not an empty list.
            if (dt.Rows.Count == 0)
                return null;
            foreach (DataRow row in dt.Rows)
            {
                modelList.Add(DataRowToModel(row));
            }
            return modelList;
        }

        /// <summary>
        /// Replaces a note's lines. The header is updated, the stored details for dn_id are
        /// deleted, and the array is inserted again with new dnd_id values, all in one transaction.
        /// With an empty array, no lines are added back after the delete.
        /// </summary>
        public bool Update(N47_DeliveryNote_Model dnModel, JsonArray array)
        {
            using (SqlConnection sqlConn = new SqlConnection(WebConnection.ConnectionString))
            {
                sqlConn.Open();
                SqlTransaction tran = sqlConn.BeginTransaction();
                try
                {
                    // If the header update reports false, nothing else runs and the rollback
                    // undoes the transaction.
                    if (!service.Update(dnModel, tran))
                    {
                        tran.Rollback();
                        return false;
                    }

                    N47_DeliveryNoteDetails_BLL dndBll = new N47_DeliveryNoteDetails_BLL();

                    // The delete must run before the inserts so that the array becomes the whole
                    // new set of lines. Because it shares the transaction, a later failure
                    // restores the old lines on rollback.
                    dndBll.DeleteDeliveryNoteDetails(dnModel.dn_id,tran);

                    for (int i = 0; i < array.Count; i++)
                    {
                        JsonObject jo = array[i] as JsonObject;

                        Guid pid = new Guid(jo["id"].ToString());
                        string index = jo["index"].ToString();
                        string spe = jo["spe"].ToString();
                        string unit = jo["unit"].ToString();
                        int number = Convert.ToInt32(jo["number"].ToString());
                        decimal price = Convert.ToDecimal(jo["price"].ToString());

                        N47_DeliveryNoteDetails_Model model = new N47_DeliveryNoteDetails_Model();
                        model.dnd_id = Guid.NewGuid();
                        model.dnd_dnid = dnModel.dn_id;
                        model.dnd_pid = pid;
                        model.dnd_spe = spe;
                        model.dnd_unit = unit;
                        model.dnd_quantity = number;
                        model.dnd_unitPrice = price;
                        if (!dndBll.Add(model, tran))
                        {
                            tran.Rollback();
                            return false;
                        }
                    }
                    // Commits only after every new line has been stored.
                    tran.Commit();
                    return true;
                }
                catch (Exception)
                {
                    // Any exception, such as a malformed Guid or number in the JSON, lands here. A
                    // failing rollback is ignored and false is returned.
                    try
                    {
                        tran.Rollback();
                    }
                    catch
                    {

                    }

                    return false;
                }
            }
        }
    }

}
