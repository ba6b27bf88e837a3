/*
 * Maps rows of the N47_Planner table to SQL Server commands: insert, update, delete by key or by a
 * caller-supplied condition, filtered select, existence test, and paged and free-form queries.
 * TableName and the pl_ name fields supply the text of every statement built here. Values are
 * bound only through SqlParameter objects whose names must match the @placeholders in that text.
 * Methods taking a SqlTransaction use it when it is not null and otherwise open work on
 * WebConnection.ConnectionString. pl_id is the key, handled outside columns, and pl_index is
 * selected but never inserted or updated.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using SB_DBUtility;//Please add references
using SB_Model;
namespace SB_DAL
{
	/// <summary>
	/// N47_Planner_DAL:Êý¾Ý·ÃÎÊÀà
	/// </summary>	
	public class N47_Planner_DAL: SqlPagingHandler
	{
        #region  ExtensionMethod

		public SqlParameter GetParam(string columnName, object value)
        {
            SqlParameter parm = null;
			if (pl_id == columnName)
                parm = pl_idParam(value);
			else if (pl_pid == columnName)
                parm = pl_pidParam(value);
			else if (pl_uid == columnName)
                parm = pl_uidParam(value);
			else if (pl_date == columnName)
                parm = pl_dateParam(value);
			else if (pl_note == columnName)
                parm = pl_noteParam(value);
			else if (pl_index == columnName)
                parm = pl_indexParam(value);
			else if (pl_complete == columnName)
                parm = pl_completeParam(value);
			else if (pl_completeDate == columnName)
                parm = pl_completeDateParam(value);
			else
                throw new Exception("ÁÐÃûÎÞ·¨ÕÒµ½¶ÔÓ¦µÄ²ÎÊý¹¹Ôì·½·¨£¡");
			return(parm);
        }

        #region  Parameter
		/// <summary>
		/// Each builder pins name, SQL type and size for one column and sets SourceColumn to the
		/// matching column name. The value is stored as received, so NULL must be supplied as
		/// DBNull by the caller.
		/// </summary>
		private SqlParameter pl_idParam(Object value)
        {
			return new SqlParameter("@pl_id",SqlDbType.UniqueIdentifier,16)
			{
				SourceColumn="pl_id",
				Value = value
			};
		}

		private SqlParameter pl_pidParam(Object value)
        {
			return new SqlParameter("@pl_pid",SqlDbType.UniqueIdentifier,16)
			{
				SourceColumn="pl_pid",
				Value = value
			};
		}

		private SqlParameter pl_uidParam(Object value)
        {
			return new SqlParameter("@pl_uid",SqlDbType.UniqueIdentifier,16)
			{
				SourceColumn="pl_uid",
				Value = value
			};
		}

		private SqlParameter pl_dateParam(Object value)
        {
			return new SqlParameter("@pl_date",SqlDbType.DateTime)
			{
				SourceColumn="pl_date",
				Value = value
			};
		}

		private SqlParameter pl_noteParam(Object value)
        {
			return new SqlParameter("@pl_note",SqlDbType.Text)
			{
				SourceColumn="pl_note",
				Value = value
			};
		}

		/// <summary>
		/// Int with size 4 bytes; pl_index has no entry in columns, so only GetParam reaches this
		/// builder.
		/// </summary>
		private SqlParameter pl_indexParam(Object value)
        {
			return new SqlParameter("@pl_index",SqlDbType.Int,4)
			{
				SourceColumn="pl_index",
				Value = value
			};
		}

		private SqlParameter pl_completeParam(Object value)
        {
			// Bit with size 1 holds the pl_complete flag.
			return new SqlParameter("@pl_complete",SqlDbType.Bit,1)
			{
				SourceColumn="pl_complete",
				Value = value
			};
		}

		private SqlParameter pl_completeDateParam(Object value)
        {
			return new SqlParameter("@pl_completeDate",SqlDbType.DateTime)
			{
				SourceColumn="pl_completeDate",
				Value = value
			};
		}
	    #endregion
	
        #endregion

        #region  BasicMethod

		
		#region  Add


        #region*************¸ú¸öÈËÏà¹ØÐÞ¸ÄÄÚÈÝ***************

		/// <summary>
		/// Ôö¼Ó/´´½¨Ò»Ìõ¼ÇÂ¼
		/// </summary>
		/// <param name="model">ÊµÀý¶ÔÏó</param>
        /// <param name="tran">µ±Ç°·ÃÎÊÊý¾Ý¿âÊÂÎñ¶ÔÏó</param>
        /// <returns>²Ù×÷Êý</returns>
        public bool Add(SB_Model.N47_Planner_Model model, SqlTransaction tran)
        {

            // The key comes first, then the six columns, with placeholders in the same order:
            // "insert into
            // N47_Planner(pl_id,pl_pid,pl_uid,pl_date,pl_note,pl_complete,pl_completeDate) values
            // (@pl_id,@pl_pid,...,@pl_completeDate) ".
            StringBuilder strSql = new StringBuilder();
			strSql.Append(string.Format("insert into {0}(",TableName));
            strSql.Append(string.Format("{0},",pl_id));
            strSql.Append(string.Join(",", columns));
			strSql.Append(") values (");
			strSql.Append(string.Format("@{0},",pl_id));            
            
            // Six entries give commas after indices 0 to 4 only, so no comma trails the last
            // placeholder.
            for (int i = 0; i < columns.Length; i++)
			{
				strSql.Append( string.Format("@{0}",columns[i]));
				// ½áÎ²²»ÓÐ¶ººÅ
				if (i != columns.Length-1)
				{
					strSql.Append(',');
				}
			}           
            strSql.Append(") ");

			// Guid.Empty and DateTime.MinValue are sent as DBNull, storing NULL. pl_note and
			// pl_complete are sent unchanged. Each placeholder built above has exactly one
			// parameter here.
			SqlParameter[] parameters = {				
										pl_idParam(model.pl_id == Guid.Empty ? Convert.DBNull : model.pl_id ),
										pl_pidParam(model.pl_pid == Guid.Empty ? Convert.DBNull : model.pl_pid ),
										pl_uidParam(model.pl_uid == Guid.Empty ? Convert.DBNull : model.pl_uid ),
										pl_dateParam(model.pl_date == DateTime.MinValue ? Convert.DBNull : model.pl_date ),
										pl_noteParam(model.pl_note ),
											pl_completeParam(model.pl_complete ),
										pl_completeDateParam(model.pl_completeDate == DateTime.MinValue ? Convert.DBNull : model.pl_completeDate )
										};

			int result = 0;
            // A non-null transaction ties the insert to the caller's commit or rollback.
            if (tran != null)
            {
                result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString(), parameters);
            }
            else
            {
                result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, strSql.ToString(), parameters);
            }

            // True when the insert affected at least one row.
            if (result > 0)
            {
                return true;
            }
            return false;
		}
        #endregion

        #endregion
		
		#region  Update

        #region*************¸ú¸öÈËÏà¹ØÐÞ¸ÄÄÚÈÝ***************

 	   /// <summary>
		/// ¸üÐÂÒ»Ìõ¼ÇÂ¼
		/// </summary>
		public bool Update(SB_Model.N47_Planner_Model model, SqlTransaction tran)
		{
			
			// Produces " pl_pid = @pl_pid , pl_uid = @pl_uid , ... , pl_completeDate =
			// @pl_completeDate  where pl_id=@pl_id". The key is used only to find the row, and
			// pl_index keeps its stored value.
			StringBuilder strSql=new StringBuilder();
			strSql.Append(string.Format("update {0} set ",TableName));
			for (int i = 0; i < columns.Length; i++)
			{
				strSql.Append(string.Format(" {0} = @{0} ",columns[i]));
				// ½áÎ²²»ÓÐ¶ººÅ
				if (i != columns.Length-1)
				{
					strSql.Append(',');
				}
			}
            strSql.Append(" where pl_id=@pl_id  ");
			// Same DBNull conversion as Add. @pl_id feeds the where clause.
			SqlParameter[] parameters = { 				
									   pl_idParam(model.pl_id == Guid.Empty ? Convert.DBNull : model.pl_id ),
									   pl_pidParam(model.pl_pid == Guid.Empty ? Convert.DBNull : model.pl_pid ),
									   pl_uidParam(model.pl_uid == Guid.Empty ? Convert.DBNull : model.pl_uid ),
									   pl_dateParam(model.pl_date == DateTime.MinValue ? Convert.DBNull : model.pl_date ),
									   pl_noteParam(model.pl_note ),
                                          pl_completeParam(model.pl_complete ),
									   pl_completeDateParam(model.pl_completeDate == DateTime.MinValue ? Convert.DBNull : model.pl_completeDate )
									};
			int result = 0;
            if (tran != null)
            {
                result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString(), parameters);
            }
            else
            {
                result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, strSql.ToString(), parameters);
            }

            // False when no row has the model's pl_id.
            if (result > 0)
            {
                return true;
            }
            return false;
		}
        #endregion

        #endregion
		
		#region  Delete

        #region  ·¾×ÈÐÞ¸Ä

		/// <summary>
		/// É¾³ýÒ»Ìõ¼ÇÂ¼
		/// </summary>
		public bool DeleteItem(Guid key)
		{
            // Deletes outside any transaction.
            return DeleteItem(key, null);
		}

        /// <summary>
        /// É¾³ýÒ»Ìõ¼ÇÂ¼
        /// </summary>
        public bool DeleteItem(Guid key,SqlTransaction tran)
        {
			// Builds "delete from N47_Planner  where pl_id=@pl_id ".
			StringBuilder strSql=new StringBuilder();
			strSql.Append(string.Format("delete from {0} ",TableName));
            strSql.Append(string.Format(" where {0}=@{0} ",pl_id));

			SqlParameter parameter = pl_idParam(key);

			int result = 0;
            if (tran != null)
            {
                result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString(), parameter);
            }
            else
            {
                result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, strSql.ToString(), parameter);
            }

            // False when the key matched no row, so DeleteList counts only real removals.
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ÅúÁ¿É¾³ý¼ÇÂ¼
        /// </summary>
        /// <param name="keys">Ö÷¼üÁÐ±í</param>
        public int DeleteList(string[] keys)
        {
            // Opens its own connection and transaction and deletes key by key. All deletions
            // commit together, or any exception rolls every one back. The returned count skips
            // keys with no matching row. An empty array returns 0.
            int result = 0;
            using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (string key in keys)
                    {
                        // A key string that is not a valid Guid makes new Guid throw, which leads
                        // to the rollback below.
                        if (DeleteItem(new Guid(key), tran))
                        {
                            result++;
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // Errors from Rollback are ignored so the original exception propagates.
                    try
                    {
                        tran.Rollback();
                    }
                    catch
                    {

                    }
                    throw ex;
                }
            }
            return result;
        }
				
		#endregion
		/// <summary>
		/// Óï¾ä½øÐÐÊý¾Ý¿âÉ¾³ý
		/// </summary>
		/// <param name="param">ÌõÖ¸¶¨¼ÇÂ¼É¾³ý</param>
        /// <param name="tran">µ±Ç°·ÃÎÊÊý¾Ý¿âÊÂÎñ¶ÔÏó</param>
        public int DeleteWhereData(string where, SqlTransaction tran, params SqlParameter[] param)
        {
            // The where text follows "where" verbatim and must be a complete condition matching
            // param's names, such as "pl_pid=@pl_pid" with GetParam(pl_pid, id). Returns the count
            // of deleted rows, 0 if none.
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("delete from {0} ", TableName));
            sb.Append(string.Format(" where {0} ", where));
            int result =0;
            if (tran == null)
            {
                result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, sb.ToString(), param);
            }
            else
            {
                result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, sb.ToString(), param);
            }            
            return result;
        }
		/// <summary>
		/// Óï¾ä½øÐÐÊý¾Ý¿âÉ¾³ý
		/// </summary>
		/// <param name="param">ÌõÖ¸¶¨¼ÇÂ¼É¾³ý</param>
        public int DeleteWhereData(string where, params SqlParameter[] param)
        {
            // Runs without a transaction.
            return DeleteWhereData(where, null, param);
        }
		
		#endregion
		
		#region  Exists
        public DataTable GetWhereData(string where, params SqlParameter[] commandParameters)
        {
            // Selects without a transaction.
            return GetWhereData(null, where, commandParameters);
        }
        public DataTable GetWhereData(SqlTransaction tran, string where, params SqlParameter[] commandParameters)
        {
            StringBuilder strSql = new StringBuilder();
            // Column order is pl_id, the six columns, then pl_index: " Select
            // pl_id,pl_pid,...,pl_completeDate,pl_index From N47_Planner  Where <where> ".
            strSql.Append(string.Format(" Select {0},{1}",pl_id,string.Join(",",columns)));

            strSql.Append(string.Format(",{0}", pl_index));
            strSql.Append(string.Format(" From {0} ", TableName));
            strSql.Append(string.Format(" Where {0} ", where));
			DataTable dt=null;
            
            if (tran == null)
            {
                dt = SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, strSql.ToString(), commandParameters);
            }
            else
            {
                dt = SQLServerHelper.DataTable(tran, CommandType.Text, strSql.ToString(), commandParameters);
            }
			return dt;
        }

		/// <summary>
		/// ·ÖÒ³´¦Àí£¨×¨ÊôµÄ¿ì²é·½Ê½¡¾½éÖÊ£ºSqlserver¡¿£©
		/// </summary>
		public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            // Passes the MyQuery fragments with pl_id and TableName to the base class's
            // FastPageInfo. count is set by that call.
            return base.FastPageInfo(
                WebConnection.ConnectionString,

                query.ToFastColumn(),
                pl_id,

                query.ToFastOrderColumn(),
                query.ToFastFrom(),
                query.ToFastWhere(),
                query.ToFastOrder(),
                query.ToFastPageOrder(),
                TableName,
                query.ToFastShowFrom(),

                pageindex,
                pagesize,
                query.ToParameter().ToArray(),
                out  count);
        }

        /// <summary>
        /// È·¶¨´æ·ÅÔÚÊý¾Ý¿âÖÐ
        /// </summary>
        public bool isExist(string where, params SqlParameter[] param)
        {
            // Returns a 1 only when a row satisfies where, and any non-null scalar is taken as a
            // match. Runs without a transaction.
            string strSql = string.Format("Select 1 Where Exists (Select 1 From {0} where {1})", TableName, where);
            if (SQLServerHelper.ExecuteScalar(WebConnection.ConnectionString, CommandType.Text, strSql, param) != null)
                return true;
            return false;
        }
			
		#endregion

        /// <summary>
        /// ²éÑ¯Êµ¼ÊÊý¾Ý
        /// </summary>
        public DataTable QueryData(MyQuery query)
        {
            // Executes the query's own SQL and parameters, without using TableName or the field
            // names.
            return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());

        }

        #endregion
		
		#region  Class Property

        #region  Fields

		/// <summary>
		/// The six writable columns, in the order used by Add and Update; pl_id and pl_index are
		/// left out. Adding one means a name field, an entry here, a builder, a GetParam branch and
		/// entries in both parameter arrays.
		/// </summary>
		public string[] columns={pl_pid,pl_uid,pl_date,pl_note,pl_complete,pl_completeDate};

        /// <summary>
        /// Shared public static names. Each instance's columns array takes their values at
        /// construction, so later reassignment does not affect existing instances.
        /// </summary>
        public static string TableName = "N47_Planner";
		public static string pl_id = "pl_id";
		public static string pl_pid = "pl_pid";
		public static string pl_uid = "pl_uid";
		public static string pl_date = "pl_date";
		public static string pl_note = "pl_note";
		public static string pl_index = "pl_index";
		public static string pl_complete = "pl_complete";
		public static string pl_completeDate = "pl_completeDate";
        #endregion

		#endregion
		
		#region  Instantiate
		public N47_Planner_DAL(){}
		#endregion
	}
}
