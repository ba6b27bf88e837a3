/*
 * Maps rows of the N47_Photographer table to SQL Server commands: insert, update, delete by key or
 * by a caller-supplied condition, filtered select, existence test, and paged and free-form
 * queries. The insert, update, delete, select and existence statements are built as text from
 * TableName and the column-name fields. Values travel only through SqlParameter objects made by
 * the per-column builders, so each @name in the text must match a parameter name. Each method that
 * takes a SqlTransaction runs on it when one is passed, otherwise on a connection from
 * WebConnection.ConnectionString. The key pr_id is kept out of columns and handled separately, and
 * pr_index is read but never written.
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
	/// N47_Photographer_DAL:Êý¾Ý·ÃÎÊÀà
	/// </summary>	
	public class N47_Photographer_DAL: SqlPagingHandler
	{
        #region  ExtensionMethod

		public SqlParameter GetParam(string columnName, object value)
        {
            SqlParameter parm = null;
			if (pr_id == columnName)
                parm = pr_idParam(value);
			else if (pr_pid == columnName)
                parm = pr_pidParam(value);
			else if (pr_uid == columnName)
                parm = pr_uidParam(value);
			else if (pr_number == columnName)
                parm = pr_numberParam(value);
			else if (pr_date == columnName)
                parm = pr_dateParam(value);
			else if (pr_note == columnName)
                parm = pr_noteParam(value);
			else if (pr_index == columnName)
                parm = pr_indexParam(value);
			else if (pr_complete == columnName)
                parm = pr_completeParam(value);
			else if (pr_completeDate == columnName)
                parm = pr_completeDateParam(value);
			else
                throw new Exception("ÁÐÃûÎÞ·¨ÕÒµ½¶ÔÓ¦µÄ²ÎÊý¹¹Ôì·½·¨£¡");
			return(parm);
        }

        #region  Parameter

		/// <summary>
		/// Each builder fixes the parameter name, SQL type and size for one column and sets
		/// SourceColumn to the column of the same name. The value is passed through unchanged, so a
		/// caller wanting NULL must pass DBNull itself, as Add and Update do.
		/// </summary>
		private SqlParameter pr_idParam(Object value)
        {
			return new SqlParameter("@pr_id",SqlDbType.UniqueIdentifier,16)
			{
				SourceColumn="pr_id",
				Value = value
			};
		}

		private SqlParameter pr_pidParam(Object value)
        {
			return new SqlParameter("@pr_pid",SqlDbType.UniqueIdentifier,16)
			{
				SourceColumn="pr_pid",
				Value = value
			};
		}

		private SqlParameter pr_uidParam(Object value)
        {
			return new SqlParameter("@pr_uid",SqlDbType.UniqueIdentifier,16)
			{
				SourceColumn="pr_uid",
				Value = value
			};
		}

		private SqlParameter pr_numberParam(Object value)
        {
			// Int parameters carry size 4 (bytes), the same as pr_index below.
			return new SqlParameter("@pr_number",SqlDbType.Int,4)
			{
				SourceColumn="pr_number",
				Value = value
			};
		}

		private SqlParameter pr_dateParam(Object value)
        {
			return new SqlParameter("@pr_date",SqlDbType.DateTime)
			{
				SourceColumn="pr_date",
				Value = value
			};
		}

		private SqlParameter pr_noteParam(Object value)
        {
			// Text has no size set, so the parameter does not cap the note length.
			return new SqlParameter("@pr_note",SqlDbType.Text)
			{
				SourceColumn="pr_note",
				Value = value
			};
		}

		private SqlParameter pr_indexParam(Object value)
        {
			return new SqlParameter("@pr_index",SqlDbType.Int,4)
			{
				SourceColumn="pr_index",
				Value = value
			};
		}

		private SqlParameter pr_completeParam(Object value)
        {
			return new SqlParameter("@pr_complete",SqlDbType.Bit,1)
			{
				SourceColumn="pr_complete",
				Value = value
			};
		}

		private SqlParameter pr_completeDateParam(Object value)
        {
			return new SqlParameter("@pr_completeDate",SqlDbType.DateTime)
			{
				SourceColumn="pr_completeDate",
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
        public bool Add(SB_Model.N47_Photographer_Model model, SqlTransaction tran)
        {

            // Builds the column list as pr_id followed by columns, with placeholders in the same
            // order: "insert into
            // N47_Photographer(pr_id,pr_pid,pr_uid,pr_number,pr_date,pr_note,pr_complete,pr_completeDate)
            // values (@pr_id,@pr_pid,...,@pr_completeDate) ".
            StringBuilder strSql = new StringBuilder();
			strSql.Append(string.Format("insert into {0}(",TableName));
            strSql.Append(string.Format("{0},",pr_id));
            strSql.Append(string.Join(",", columns));
			strSql.Append(") values (");
			strSql.Append(string.Format("@{0},",pr_id));            
            
            // With seven entries in columns, indices 0 to 5 are followed by a comma and index 6 is
            // not, so the list closes without a trailing comma.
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

			// Guid.Empty and DateTime.MinValue are turned into DBNull so those columns are stored
			// as NULL. pr_number, pr_note and pr_complete go in as they are. No pr_index parameter
			// is built because pr_index is not in the insert list.
			SqlParameter[] parameters = {				
										pr_idParam(model.pr_id == Guid.Empty ? Convert.DBNull : model.pr_id ),
										pr_pidParam(model.pr_pid == Guid.Empty ? Convert.DBNull : model.pr_pid ),
										pr_uidParam(model.pr_uid == Guid.Empty ? Convert.DBNull : model.pr_uid ),
										pr_numberParam(model.pr_number ),
										pr_dateParam(model.pr_date == DateTime.MinValue ? Convert.DBNull : model.pr_date ),
										pr_noteParam(model.pr_note ),
											pr_completeParam(model.pr_complete ),
										pr_completeDateParam(model.pr_completeDate == DateTime.MinValue ? Convert.DBNull : model.pr_completeDate )
										};

			int result = 0;
            // Passing a transaction makes the insert commit or roll back with the caller's other
            // work; with null it runs on its own connection.
            if (tran != null)
            {
                result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString(), parameters);
            }
            else
            {
                result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, strSql.ToString(), parameters);
            }

            // True when at least one row was affected.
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
		public bool Update(SB_Model.N47_Photographer_Model model, SqlTransaction tran)
		{
			
			// Produces " pr_pid = @pr_pid , pr_uid = @pr_uid , ... , pr_completeDate =
			// @pr_completeDate  where pr_id=@pr_id". pr_id is only matched, never changed, and
			// pr_index is left as stored.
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
            strSql.Append(" where pr_id=@pr_id  ");
			// Uses the same DBNull conversion as Add. @pr_id is needed here only for the where
			// clause.
			SqlParameter[] parameters = { 				
									   pr_idParam(model.pr_id == Guid.Empty ? Convert.DBNull : model.pr_id ),
									   pr_pidParam(model.pr_pid == Guid.Empty ? Convert.DBNull : model.pr_pid ),
									   pr_uidParam(model.pr_uid == Guid.Empty ? Convert.DBNull : model.pr_uid ),
									   pr_numberParam(model.pr_number ),
									   pr_dateParam(model.pr_date == DateTime.MinValue ? Convert.DBNull : model.pr_date ),
									   pr_noteParam(model.pr_note ),
                                          pr_completeParam(model.pr_complete ),
									   pr_completeDateParam(model.pr_completeDate == DateTime.MinValue ? Convert.DBNull : model.pr_completeDate )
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

            // False when no row carries the model's pr_id.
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
            // Runs the delete outside any transaction.
            return DeleteItem(key,null);
		}

        /// <summary>
        /// É¾³ýÒ»Ìõ¼ÇÂ¼
        /// </summary>
        public bool DeleteItem(Guid key, SqlTransaction tran)
        {
			// Builds "delete from N47_Photographer  where pr_id=@pr_id ".
			StringBuilder strSql=new StringBuilder();
			strSql.Append(string.Format("delete from {0} ",TableName));
            strSql.Append(string.Format(" where {0}=@{0} ",pr_id));

			SqlParameter parameter = pr_idParam(key);

			int result = 0;
            if (tran != null)
            {
                result = SQLServerHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString(), parameter);
            }
            else
            {
                result = SQLServerHelper.ExecuteNonQuery(WebConnection.ConnectionString, CommandType.Text, strSql.ToString(), parameter);
            }

            // False when no row had that key; DeleteList relies on this to count only rows
            // actually removed.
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
            // Deletes every key inside one transaction on a connection opened here. Either all
            // deletions are committed, or on the first exception all are rolled back. result
            // counts keys that removed a row; keys matching nothing are skipped without error. An
            // empty array commits an empty transaction and returns 0.
            int result = 0;
            using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (string key in keys)
                    {
                        // new Guid throws on a string not in a Guid format, which sends control to
                        // the rollback below.
                        if (DeleteItem(new Guid(key), tran))
                        {
                            result++;
                        }
                    }
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // A failing Rollback is swallowed so that the exception from the delete loop
                    // is the one rethrown.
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
            // The where text is placed after "where" as given, so it must be a full condition
            // whose @names match param, for example "pr_uid=@pr_uid" with GetParam(pr_uid, id).
            // Returns the number of rows deleted, which is 0 when none match.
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
            // Runs the select without a transaction.
            return GetWhereData(null, where, commandParameters);
        }
        public DataTable GetWhereData(SqlTransaction tran, string where, params SqlParameter[] commandParameters)
        {
            StringBuilder strSql = new StringBuilder();
            // Selects pr_id, the seven columns, then pr_index: " Select
            // pr_id,pr_pid,...,pr_completeDate,pr_index From N47_Photographer  Where <where> ".
            // The where text and parameters follow the same rules as DeleteWhereData.
            strSql.Append(string.Format(" Select {0},{1}",pr_id,string.Join(",",columns)));

            strSql.Append(string.Format(",{0}", pr_index));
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
            // Hands the query's column, order, from, where and page-order fragments, plus pr_id
            // and TableName, to the base class's FastPageInfo. count is whatever FastPageInfo
            // outputs.
            return base.FastPageInfo(
                WebConnection.ConnectionString,

                query.ToFastColumn(),
                pr_id,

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
            // The outer select yields a 1 only when the inner select finds a matching row, and a
            // non-null scalar is read as a match. Runs without a transaction.
            string strSql = string.Format("Select 1 Where Exists (Select 1 From {0} where {1})", TableName,where);
            if (SQLServerHelper.ExecuteScalar(WebConnection.ConnectionString, CommandType.Text, strSql, param) != null)
            {
                return true;
            }
            return false;
        }
		
		#endregion
		
        /// <summary>
        /// ²éÑ¯Êµ¼ÊÊý¾Ý
        /// </summary>
        public DataTable QueryData(MyQuery query)
        {
            // Runs the query's own SQL text and parameters, independent of TableName and the
            // column fields.
            return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, query.ToSql(), query.ToParameter().ToArray());
        }

        #endregion
		
		#region  Class Property

        #region  Fields

		/// <summary>
		/// Writable columns, in the order Add and Update use them; the key pr_id and pr_index are
		/// excluded. A new writable column needs a name field, an entry here, a builder, a GetParam
		/// branch and an entry in both parameter arrays, because every placeholder needs a
		/// parameter of the same name.
		/// </summary>
		public string[] columns={pr_pid,pr_uid,pr_number,pr_date,pr_note,pr_complete,pr_completeDate};

        /// <summary>
        /// These names are public static and shared by every instance. columns copies their values
        /// when an instance is created, so later changes to them do not reach an existing columns
        /// array.
        /// </summary>
        public static string TableName = "N47_Photographer";
		public static string pr_id = "pr_id";
		public static string pr_pid = "pr_pid";
		public static string pr_uid = "pr_uid";
		public static string pr_number = "pr_number";
		public static string pr_date = "pr_date";
		public static string pr_note = "pr_note";
		public static string pr_index = "pr_index";
		public static string pr_complete = "pr_complete";
		public static string pr_completeDate = "pr_completeDate";
        #endregion

		#endregion
		
		#region  Instantiate
		public N47_Photographer_DAL(){}
		#endregion
	}
}
