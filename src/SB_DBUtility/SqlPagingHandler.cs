/*
 * Pages SQL Server results by counting distinct key values first, then running a nested TOP query
 * that selects one page of keys and joins them back to a table for display. FastPageInfo calls
 * SelectCount, uses the total to clip the last page, and passes the same parameter array to both
 * queries through SQLServerHelper.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SB_DBUtility
{
    /// <summary>
    /// SQLServer数据库分页辅助类。
    /// </summary>
    public abstract class SqlPagingHandler
    {
        /// <summary>
        /// 根据条件列出信息
        /// </summary>
        /// <param name="ConnectionString">数据库链接字符串</param>
        /// <param name="columns">要显示的列名</param>
        /// <param name="orderby">排序</param>
        /// <param name="fromStr">查询的表及连接</param>
        /// <param name="pageindex">列出第几页</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="dataCount">数据总数</param>
        /// <returns>返回符合条件的记录</returns>
        public DataTable FastPageInfo(string ConnectionString, string columns, string keyID, string ordercolumns, string fromStr
            , string whereClauses, string orderby, string pageOrder, string tableName, string showFrom, int pageindex
            , int pageSize, SqlParameter[] paramenters, out int dataCount)
        {
            #region 非主键分页
            string strSQL = null;
            //数据总数
            int recordCount = SelectCount(ConnectionString, fromStr, keyID, whereClauses, paramenters);
            dataCount = recordCount;
            int paramPageSize = pageSize;
            // pageindex is 1-based: page 2 of size 10 needs the first 20 keys.
            int paramIndex = pageSize * pageindex;
            if (recordCount < paramIndex)
            {
                // Clips the final page: with 23 records, size 10 and page 3, paramIndex 30 exceeds
                // 23, so 3 rows are taken from the first 23 keys; page 4 gives -7 and an empty
                // table.
                paramPageSize -= paramIndex - recordCount;
                paramIndex = recordCount;
            }
            //获取分页数据
            if (paramPageSize > 0)
            {
                // WHERE is added only for a non-empty condition, so a null filter leaves the inner
                // query unfiltered.
                whereClauses = string.IsNullOrEmpty(whereClauses) ? string.Empty : string.Format(" WHERE {0}", whereClauses);
                
                // The innermost query takes the first paramIndex distinct keys in orderby order,
                // the middle one keeps paramPageSize of them in pageOrder, and the join to
                // tableName on keyID re-sorts that page by orderby.
                strSQL = string.Format(@"Select  
                
                {0}

                From ( SELECT TOP {1} *   

	                FROM 
                	 
	                (SELECT DISTINCT TOP {2} {3} as KeyID,{4}  FROM 
                	 
	                {5}
                	
                    {6}                  

	                ORDER BY  {7})
                	
	                AS T1  
                	
	                ORDER BY {8}

                ) as T2


                INNER JOIN {9} ON T2.KeyID = {9}.{10}
                {11}

                ORDER BY  {7}
                ", columns, paramPageSize, paramIndex, keyID, ordercolumns, fromStr, whereClauses
                , orderby, pageOrder, tableName, keyID, showFrom);
            }
            else
            {
                return new DataTable();
            }
            //获取数据
            return SQLServerHelper.DataTable(ConnectionString, CommandType.Text, strSQL, paramenters);
            #endregion
        }

        /// <summary>
        /// 取查询记录数
        /// </summary>
        /// <param name="ConnectionString">数据库链接字符串</param>
        /// <param name="fromStr">查询的表及连接</param>
        /// <param name="keyID">去重计数的字段</param>
        /// <param name="whereClauses">查询条件</param>
        /// <returns>返回记录数</returns>
        public int SelectCount(string ConnectionString, string fromStr, string keyID, string whereClauses, SqlParameter[] paramenters)
        {
            // Counting distinct keyID values matches the DISTINCT key selection used for paging,
            // so a key repeated by joins counts once.
            string strSQL = "Select Count(*) From (Select distinct {0} From {1} {2}) as t";

            strSQL = string.Format(strSQL, keyID, fromStr
                , (whereClauses == null || whereClauses == string.Empty) 
                ? "" : " WHERE " + whereClauses);

            // The scalar becomes the total FastPageInfo uses to clip pages.
            return Convert.ToInt32(SQLServerHelper.ExecuteScalar(ConnectionString, CommandType.Text, strSQL, paramenters));
        }
    }
}
