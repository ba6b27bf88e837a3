/*
 * Business layer for work schedule records: every public call forwards to one data-access object,
 * adding key-based lookup, conversion of rows into models, routing between single and batch
 * delete, a one-column existence check, and a project query joined to users. Data flows from the
 * DAL as a DataTable and, where models are needed, through DataRowToModel, which DataTableToList
 * and GetModel both reuse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SB_Model;
using SB_DAL;
using SB_DBUtility;

namespace SB_BLL
{
    /// <summary>
    /// N47_WorkSchedule_BLL 的摘要说明
    /// </summary>
    public class N47_WorkSchedule_BLL
    {
        /// <summary>
        /// The only data-access instance; it is created with this object and shared by every method
        /// below.
        /// </summary>
        readonly N47_WorkSchedule_DAL service = new N47_WorkSchedule_DAL();

        #region 方法封装

        /// <summary>
        /// 获取参数
        /// </summary>
        public SqlParameter GetParam(string ColumnName, object value)
        {
            return service.GetParam(ColumnName, value);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(N47_WorkSchedule_Model model)
        {
            // Same as the transactional overload, but with a null transaction passed.
            return service.Add(model, null);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(N47_WorkSchedule_Model model, SqlTransaction tran)
        {
            return service.Add(model,tran);
        }


        /// <summary>
        /// 分页查询数据
        /// </summary>
        /// <param name="pageindex">当前页数</param>
        /// <param name="pagesize">页大小</param>
        public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }


        /// <summary>
        /// 更新数据
        /// </summary>
        public bool Update(N47_WorkSchedule_Model model)
        {
            return service.Update(model, null);
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keys">主键封装非数据库类型</param>
        public int Delete(params string[] keys)
        {
            //判断是批删除还是单条删除
            if (keys.Length == 1)
            {
                // A single key must be Guid text or the constructor throws FormatException; the
                // boolean result becomes a count of 1 or 0. An empty array has length 0, so it
                // takes the batch branch.
                if (service.DeleteItem(new Guid(keys[0])))
                    return 1;
                else
                    return 0;
            }
            else
            {
                return service.DeleteList(keys);
            }
        }

        /// <summary>
        /// 判断改数据库是否存在
        /// </summary>
        public bool isExist(string columnName, object value)
        {
            // The column name fills both the column and the parameter slot, so "ws_pid" gives the
            // clause "ws_pid = @ws_pid" with a matching parameter from GetParam.
            return service.isExist(
                            string.Format("{0} = @{0}", columnName),
                            new SqlParameter[] { GetParam(columnName, value) }
                            );
        }

        /// <summary>
        /// 依据条件获取所查询条件
        /// </summary>
        /// <returns></returns>
        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        }


        /// <summary>
        /// 返回单个主键的Model
        /// </summary>
        public N47_WorkSchedule_Model GetModel(Guid key)
        {
            DataTable table = service.GetWhereData(
                string.Format("{0}=@{0}", N47_WorkSchedule_DAL.ws_id),
            GetParam(N47_WorkSchedule_DAL.ws_id, key));
            // Exactly one row gives a model, two or more throw because the key should be unique,
            // and no rows gives null.
            if (table.Rows.Count == 1)
            {
                return DataRowToModel(table.Rows[0]);
            }
            else if (table.Rows.Count > 1)
            {
                throw new Exception("主键查询出现多个结果数据库设计有误！");
            }
            return null;
        }


        /// <summary>
        /// 强数据表数据模型化
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public N47_WorkSchedule_Model DataRowToModel(DataRow row)
        {
            N47_WorkSchedule_Model model = new N47_WorkSchedule_Model();
            if (row != null)
            {
                // ToString on a DBNull value yields an empty string, so a null column is skipped
                // and the model keeps its default for that field; non-empty text must parse or
                // this throws.
                if (row["ws_id"].ToString() != "")
                {
                    model.ws_id = new Guid(row["ws_id"].ToString());
                }
                if (row["ws_pid"].ToString() != "")
                {
                    model.ws_pid = new Guid(row["ws_pid"].ToString());
                }
                if (row["ws_uid"].ToString() != "")
                {
                    model.ws_uid = new Guid(row["ws_uid"].ToString());
                }
                if (row["ws_date"].ToString() != "")
                {
                    model.ws_date = DateTime.Parse(row["ws_date"].ToString());
                }
                // Text columns are copied without a check, so a null column becomes an empty
                // string here.
                model.ws_content = row["ws_content"].ToString();
                if (row["ws_index"].ToString() != "")
                {
                    model.ws_index = int.Parse(row["ws_index"].ToString());
                }
                model.ws_note = row["ws_note"].ToString();
                return model;
            }
            return null;
        }


        /// <summary>
        /// 将数据集模型化
        /// </summary>
        public List<N47_WorkSchedule_Model> DataTableToList(DataTable dt)
        {
            List<N47_WorkSchedule_Model> modelist = new List<N47_WorkSchedule_Model>();

            // An empty table gives null, not an empty list, so callers must test for null before
            // iterating.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            foreach (DataRow row in dt.Rows)
            {
                modelist.Add(DataRowToModel(row));
            }
            return modelist;
        }
        #endregion

        #region 各个表的特别查询

        /// <summary>
        /// 获取工作面信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetProjectWorkShedule(Guid pid)
        {
            // Starts from the schedule table and inner-joins users where ws_uid equals u_id, so
            // schedule rows without a matching user are dropped.
            MyFrom f = new MyFrom(N47_WorkSchedule_DAL.TableName);
            f.FastInnerJoin(N47_WorkSchedule_DAL.TableName, N47_User_DAL.TableName, N47_WorkSchedule_DAL.ws_uid, N47_User_DAL.u_id);
            MyQuery query = new MyQuery(f);
            query.AddColumn(N47_WorkSchedule_DAL.ws_date);
            query.AddColumn(N47_WorkSchedule_DAL.ws_content);
            query.AddColumn(N47_User_DAL.u_name);
            // Rows come back in ws_index order, with only the date, content and user name columns
            // selected.
            query.AddOrder(N47_WorkSchedule_DAL.ws_index);
            // Filters on ws_pid equal to the given project id, passed as a parameter.
            query.AddParam(GetParam(N47_WorkSchedule_DAL.ws_pid,pid), OperType.Equals);
            return service.QueryData(query);
        }

        #endregion

    }
}
