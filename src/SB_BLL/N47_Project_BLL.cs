/*
 * Business-layer operations for projects. Project rows are read and written through a shared
 * N47_Project_DAL instance. Add and the five-argument Update run inside one SqlTransaction on a
 * connection they open themselves, so a project row and its staff assignments are committed
 * together or rolled back together. The staff assignments come in four roles: image-text,
 * photographer, planner and servicer. Each role has its own BLL whose calls are handed that same
 * transaction. Other methods map DataRows to N47_Project_Model, build a date-filtered query joined
 * to customers, or run raw SQL that summarises assignment completion and per-employee finished
 * work.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using SB_DAL;
using SB_Model;
using SB_DBUtility;

namespace SB_BLL
{
    public class N47_Project_BLL
    {
        /// <summary>
        /// One DAL instance per BLL object serves every call in this class; the transactional DAL
        /// calls receive the caller's transaction, and the other DAL calls are given none.
        /// </summary>
        private readonly N47_Project_DAL service = new N47_Project_DAL();
        /// <summary>
        /// Builds a SqlParameter for a column, delegating to the DAL; GetDateProject and IsComplete
        /// use it to build their parameters.
        /// </summary>
        public SqlParameter GetParam(string ColumnName, object value)
        {
            return service.GetParam(ColumnName, value);
        }

        /// <summary>
        /// Each string in the four arrays must parse as a Guid user id; a null array skips that
        /// role, while an empty array adds nothing. Returns true only after every insert succeeded
        /// and the transaction committed.
        /// </summary>
        public bool Add(N47_Project_Model model,string []imageText,string []photographer,string []planner,string[] servicer)
        {
            using(SqlConnection conn=new SqlConnection(WebConnection.ConnectionString))
            {
                conn.Open();
                // All inserts below share this transaction, so a failure at any step undoes the
                // project row too.
                SqlTransaction tran = conn.BeginTransaction();
                try
                {
                   
                    // A false return from the DAL is treated like a failure of any other step:
                    // roll back and report false.
                    if (!service.Add(model, tran))
                    {
                        tran.Rollback();
                        return false;
                    }
                    if (imageText != null)
                    {
                        // Every assignment row gets a fresh Guid key, the user id parsed from the
                        // string, and the project key read from model.p_id after service.Add.
                        // Repeated ids in one array produce one row each.
                        N47_ImageText_BLL iService = new N47_ImageText_BLL();
                        foreach (string i in imageText)
                        {
                            N47_ImageText_Model iModel = new N47_ImageText_Model();
                            iModel.it_id = Guid.NewGuid();
                            // A string that is not a valid Guid throws FormatException, and a null
                            // entry throws ArgumentNullException. The catch below turns either
                            // into a rollback and a false result.
                            iModel.it_uid = new Guid(i);
                            iModel.it_pid = model.p_id;
                            if (!iService.Add(iModel, tran))
                            {
                                tran.Rollback();
                                return false;
                            }
                        }
                    }
                    if (photographer != null)
                    {
                        N47_Photographer_BLL pService = new N47_Photographer_BLL();
                        foreach (string i in photographer)
                        {
                            N47_Photographer_Model pModel = new N47_Photographer_Model();
                            pModel.pr_id = Guid.NewGuid();
                            pModel.pr_uid = new Guid(i);
                            pModel.pr_pid = model.p_id;
                            if (!pService.Add(pModel, tran))
                            {
                                tran.Rollback();
                                return false;
                            }
                        }
                    }
                    if (planner != null)
                    {
                        N47_Planner_BLL plService = new N47_Planner_BLL();
                        foreach (string i in planner)
                        {
                            N47_Planner_Model plModel = new N47_Planner_Model();
                            plModel.pl_id = Guid.NewGuid();
                            plModel.pl_uid = new Guid(i);
                            plModel.pl_pid = model.p_id;
                            if (!plService.Add(plModel, tran))
                            {
                                tran.Rollback();
                                return false;
                            }
                        }
                    }
                    if (servicer != null)
                    {
                        N47_Servicer_BLL sService = new N47_Servicer_BLL();
                        foreach (string i in servicer)
                        {
                            N47_Servicer_Model sModel = new N47_Servicer_Model();
                            sModel.s_id = Guid.NewGuid();
                            sModel.s_uid = new Guid(i);
                            sModel.s_pid = model.p_id;
                            if (!sService.Add(sModel, tran))
                            {
                                tran.Rollback();
                                return false;
                            }
                        }
                    }
                    // Commit is reached only when the project insert and every role insert
                    // returned true.
                    tran.Commit();
                    return true;
                }
                catch (Exception)
                {
                    // Rollback is wrapped because it can itself throw, for example if the
                    // connection has already failed. Swallowing that keeps the method's contract
                    // of returning false instead of throwing.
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
        /// Pass-through to the DAL paging query; count receives whatever total the DAL reports
        /// alongside the page.
        /// </summary>
        public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }


        /// <summary>
        /// Updates the project row, then reconciles each role's assignments against the given
        /// user-id arrays inside one transaction. For a role, a null array means DeleteProject for
        /// that role. A non-null array, even an empty one, keeps matching rows, inserts the missing
        /// ones, and then calls DeleteNotInKey.
        /// </summary>
        public bool Update(N47_Project_Model model, string[] imageText,
                                                   string[] photographer, 
                                                   string[] planner, 
                                                   string[] servicer)
        {
            
            using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
            {
                conn.Open();
                SqlTransaction tran = conn.BeginTransaction(); 
                // Collects the assignment keys (not user ids) kept or created for the role
                // currently being processed. It is cleared after each role so the next role starts
                // from an empty list.
                List<string> haveService = new List<string>();
          
                try
                {
                    // This early return leaves the transaction uncommitted when the project update
                    // reports failure.
                    if (!service.Update(model, tran))
                    {
                        return false;
                    }
                    N47_ImageText_BLL iService = new N47_ImageText_BLL();
                    if (imageText != null)
                    {
                        foreach (string i in imageText)
                        {
                          
                            // Looks up an existing assignment for this project and user within the
                            // transaction, so rows inserted earlier in this same call are visible
                            // to it.
                            N47_ImageText_Model iModel = iService.GetProjectEmployee(model.p_id, new Guid(i),tran);
                            // An existing assignment keeps its original key, and that key is
                            // recorded so it is passed to DeleteNotInKey below.
                            if (iModel != null)
                            {
                                haveService.Add(iModel.it_id.ToString());
                                continue;
                            }
                            if (iModel == null)
                            {
                                // A new assignment gets a fresh key, which is recorded the same
                                // way as an existing one.
                                iModel = new N47_ImageText_Model();
                                iModel.it_id = Guid.NewGuid();
                                iModel.it_uid = new Guid(i);
                                iModel.it_pid = model.p_id;
                                if (!iService.Add(iModel, tran))
                                {
                                    tran.Rollback();
                                    return false;
                                }
                                haveService.Add(iModel.it_id.ToString());
                            }
                            
                        }
                        // Receives the project id plus the keys gathered for this role. With an
                        // empty input array, the list is empty here too.
                        iService.DeleteNotInKey(model.p_id, haveService.ToArray(), tran);
                        haveService.Clear();
                    }
                    else
                    {
                        // A null role array is handed to DeleteProject for this role with the same
                        // transaction.
                        iService.DeleteProject(model.p_id, tran);
                    }
                    N47_Photographer_BLL pService = new N47_Photographer_BLL();
                    if (photographer != null)
                    {
                        foreach (string i in photographer)
                        {
                            // Same lookup-or-insert pattern as the image-text role, applied to
                            // photographer assignments via pr_id.
                            N47_Photographer_Model pModel = pService.GetProjectEmployee(model.p_id, new Guid(i),tran);
                            if (pModel != null)
                            {
                                haveService.Add(pModel.pr_id.ToString());
                                continue;
                            }
                            if (pModel == null)
                            {
                                pModel = new N47_Photographer_Model();
                                pModel.pr_id = Guid.NewGuid();
                                pModel.pr_uid = new Guid(i);
                                pModel.pr_pid = model.p_id;
                                if (!pService.Add(pModel, tran))
                                {
                                    tran.Rollback();
                                    return false;
                                }
                                haveService.Add(pModel.pr_id.ToString());
                            }
                        }
                        // Photographer keys gathered above go to DeleteNotInKey; clearing the list
                        // afterward keeps them out of the planner pass.
                        pService.DeleteNotInKey(model.p_id, haveService.ToArray(), tran);
                        haveService.Clear();
                    }else
                    {
                        pService.DeleteProject(model.p_id,tran);
                    }
                    N47_Planner_BLL plService = new N47_Planner_BLL();
                    if (planner != null)
                    {
                        foreach (string i in planner)
                        {
                            // Same reconciliation for planner assignments, keyed by pl_id.
                            N47_Planner_Model plModel = plService.GetProjectEmployee(model.p_id, new Guid(i),tran);
                            if (plModel != null) 
                            {
                                haveService.Add(plModel.pl_id.ToString());
                                continue;
                            }
                            if (plModel == null)
                            {
                                plModel = new N47_Planner_Model();
                                plModel.pl_id = Guid.NewGuid();
                                plModel.pl_uid = new Guid(i);
                                plModel.pl_pid = model.p_id;
                                if (!plService.Add(plModel, tran))
                                {
                                    tran.Rollback();
                                    return false;
                                }
                                haveService.Add(plModel.pl_id.ToString());

                            }
                        }
                        plService.DeleteNotInKey(model.p_id, haveService.ToArray(), tran);
                        haveService.Clear();
                    }else
                    {
                        plService.DeleteProject(model.p_id, tran);
                    }
                    
                    N47_Servicer_BLL sService = new N47_Servicer_BLL();
                    if (servicer != null)
                    {
                        foreach (string i in servicer)
                        {
                            // Same reconciliation for servicer assignments, keyed by s_id.
                            N47_Servicer_Model sModel =sService.GetProjectEmployee(model.p_id, new Guid(i),tran);
                            if (sModel != null)
                            {
                                haveService.Add(sModel.s_id.ToString());
                                continue;
                            }
                            if (sModel == null)
                            {
                                sModel = new N47_Servicer_Model();
                                sModel.s_id = Guid.NewGuid();
                                sModel.s_uid = new Guid(i);
                                sModel.s_pid = model.p_id;
                                if (!sService.Add(sModel, tran))
                                {
                                    tran.Rollback();
                                    return false;
                                }
                                haveService.Add(sModel.s_id.ToString());
                            }
                        }
                        sService.DeleteNotInKey(model.p_id, haveService.ToArray(), tran);
                        haveService.Clear();
                    }else
                    {
                        sService.DeleteProject(model.p_id, tran);
                    }

                    

                    // Commit happens only after all four roles were reconciled without a false
                    // insert or an exception.
                    tran.Commit();
                    return true;
                }
                catch
                {
                    // As in Add, a failing rollback is swallowed so the caller always gets false
                    // rather than an exception.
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
        /// Updates only the project row; the DAL is given a null transaction, and assignments are
        /// left untouched.
        /// </summary>
        public bool Update(N47_Project_Model model)
        {
            return service.Update(model, null);
        }
        /// <summary>
        /// A single key is parsed as a Guid and deleted through DeleteItem, giving 1 on success and
        /// 0 otherwise. Any other count, including zero keys, goes to DeleteList, whose return
        /// value is passed back. A single non-Guid key throws FormatException here, and a null
        /// array throws on keys.Length.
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
            return service.isExist(string.Format("{0} = @{0}", columnName), service.GetParam(columnName, value));
        }

        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        }
        /// <summary>
        /// Exactly one row yields a model and no rows yield null. More than one row throws, because
        /// a lookup by the primary key must not return duplicates.
        /// </summary>
        public N47_Project_Model GetModel(Guid key)
        {
            DataTable dt = service.GetWhereData(string.Format("{0}=@{0}", N47_Project_DAL.p_id), service.GetParam(N47_Project_DAL.p_id, key));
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

        /// <summary>
        /// Maps one row to a model by column name, so every listed column must exist in the row's
        /// table or the indexer throws. A DBNull value converts to an empty string, so nullable
        /// columns leave the model field at its default. Numbers and dates are parsed from their
        /// string form with the current culture.
        /// </summary>
        public N47_Project_Model DataRowToModel(DataRow row)
        {
            if (row != null)
            {
                N47_Project_Model model = new N47_Project_Model();
                // Guid columns are parsed only when non-empty; a malformed value throws
                // FormatException.
                if (row["p_id"].ToString() != string.Empty)
                {
                    model.p_id = new Guid(row["p_id"].ToString());
                }

                model.p_name = row["p_name"].ToString();

                if (row["p_customer"].ToString() != string.Empty)
                {
                    model.p_customer = new Guid(row["p_customer"].ToString());
                }

                model.p_depart = row["p_depart"].ToString();

                model.p_linkman = row["p_linkman"].ToString();

                model.p_tel = row["p_tel"].ToString();

                model.p_qq = row["p_qq"].ToString();

                model.p_contact = row["p_contact"].ToString();

                model.p_address = row["p_address"].ToString();

                if (row["p_index"].ToString() != string.Empty)
                {
                    // A value that is non-empty but not an integer string makes int.Parse throw.
                    model.p_index = int.Parse(row["p_index"].ToString());
                }
                if (row["p_orderTakers"].ToString() != string.Empty)
                {
                    model.p_orderTakers = new Guid(row["p_orderTakers"].ToString());
                }

                if (row["p_uid"].ToString() != string.Empty)
                {
                    model.p_uid = new Guid(row["p_uid"].ToString());
                }

                model.p_design = row["p_design"].ToString();

                model.p_spe = row["p_spe"].ToString();

                if (row["p_quantity"].ToString() != string.Empty)
                {
                    model.p_quantity = int.Parse(row["p_quantity"].ToString());
                }

                model.p_unit = row["p_unit"].ToString();

                if (row["p_unitPrice"].ToString() != string.Empty)
                {
                    // decimal.Parse reads the text that ToString produced under the same culture,
                    // so the decimal separator matches.
                    model.p_unitPrice = decimal.Parse(row["p_unitPrice"].ToString());
                }

                model.p_material = row["p_material"].ToString();

                model.p_internalMaterial = row["p_internalMaterial"].ToString();

                model.p_outMaterial = row["p_outMaterial"].ToString();

                model.p_technology = row["p_technology"].ToString();

                model.p_binding = row["p_binding"].ToString();

                model.p_note = row["p_note"].ToString();

                if (row["p_cdate"].ToString() != string.Empty)
                {
                    model.p_cdate = DateTime.Parse(row["p_cdate"].ToString());
                }

                if (row["p_program"].ToString() != string.Empty)
                {
                    model.p_program = DateTime.Parse(row["p_program"].ToString());
                }

                if (row["p_production"].ToString() != string.Empty)
                {
                    model.p_production = DateTime.Parse(row["p_production"].ToString());
                }

                if (row["p_materiel"].ToString() != string.Empty)
                {
                    model.p_materiel = DateTime.Parse(row["p_materiel"].ToString());
                }

                if (row["p_dispatch"].ToString() != string.Empty)
                {
                    model.p_dispatch = DateTime.Parse(row["p_dispatch"].ToString());
                }
                if (row["p_needPlanner"].ToString() != string.Empty)
                {
                    // A bit column arrives as a boolean whose text is "True", and lower-casing
                    // turns it into "true". The text "1" is accepted as well. Any other non-empty
                    // text maps to false.
                    if ((row["p_needPlanner"].ToString() == "1") || (row["p_needPlanner"].ToString().ToLower() == "true"))
                    {
                        model.p_needPlanner = true;
                    }
                    else
                    {
                        model.p_needPlanner = false;
                    }
                }
                if (row["p_needImageText"].ToString() != string.Empty)
                {
                    if ((row["p_needImageText"].ToString() == "1") || (row["p_needImageText"].ToString().ToLower() == "true"))
                    {
                        model.p_needImageText = true;
                    }
                    else
                    {
                        model.p_needImageText = false;
                    }
                }
                if (row["p_needPhote"].ToString() != string.Empty)
                {
                    if ((row["p_needPhote"].ToString() == "1") || (row["p_needPhote"].ToString().ToLower() == "true"))
                    {
                        model.p_needPhote = true;
                    }
                    else
                    {
                        model.p_needPhote = false;
                    }
                }
                if (row["p_needServicer"].ToString() != string.Empty)
                {
                    if ((row["p_needServicer"].ToString() == "1") || (row["p_needServicer"].ToString().ToLower() == "true"))
                    {
                        model.p_needServicer = true;
                    }
                    else
                    {
                        model.p_needServicer = false;
                    }
                }
                return model;
            }
            return null;
        }

        /// <summary>
        /// An empty table returns null rather than an empty list, so callers must check for null.
        /// Rows that DataRowToModel maps are added in table order.
        /// </summary>
        public List<N47_Project_Model> DataTableToList(DataTable dt)
        {
            List<N47_Project_Model> modelList = new List<N47_Project_Model>();
            if (dt.Rows.Count == 0)
            {
                return null;
            }

            foreach (DataRow row in dt.Rows)
            {
                N47_Project_Model model = DataRowToModel(row);
                modelList.Add(model);
            }
            return modelList;
        }

        /// <summary>
        /// The inner join on p_customer = c_id drops projects whose customer row is missing. The
        /// p_index column is added twice.
        /// </summary>
        public DataTable GetDateProject(DateTime start, DateTime end)
        {
            MyFrom from = new MyFrom(N47_Project_DAL.TableName);
            from.FastInnerJoin(N47_Project_DAL.TableName, N47_Customer_DAL.TableName, N47_Project_DAL.p_customer, N47_Customer_DAL.c_id);
            MyQuery query = new MyQuery(from);
            query.AddColumn(N47_Project_DAL.p_id);
            query.AddColumn(N47_Project_DAL.p_name);
            query.AddColumn(N47_Customer_DAL.c_name);
            query.AddColumn(N47_Project_DAL.p_depart);
            query.AddColumn(N47_Project_DAL.p_linkman);
            query.AddColumn(N47_Project_DAL.p_tel);
            query.AddColumn(N47_Project_DAL.p_qq);
            query.AddColumn(N47_Project_DAL.p_contact);
            query.AddColumn(N47_Project_DAL.p_note);
            query.AddColumn(N47_Project_DAL.p_address);
            query.AddColumn(N47_Project_DAL.p_cdate);
            query.AddColumn(N47_Project_DAL.p_index);
            query.AddColumn(N47_Project_DAL.p_spe);
            query.AddColumn(N47_Project_DAL.p_quantity);
            query.AddColumn(N47_Project_DAL.p_unitPrice);
            query.AddColumn(N47_Project_DAL.p_material);
            query.AddColumn(N47_Project_DAL.p_technology);
            query.AddColumn(N47_Project_DAL.p_index);
            query.AddColumn(N47_Project_DAL.p_orderTakers);
            // Null price or quantity counts as 0 before rounding to two places. For example,
            // 12.345 × 3 = 37.035, which rounds to 37.04; with a null quantity the result is 0.
            query.AddColumn(string.Format("round(isNull({0},0) * isNull({1},0),2) as p_sumPrice",N47_Project_DAL.p_unitPrice,N47_Project_DAL.p_quantity));
            query.AddOrder(N47_Project_DAL.p_index);
            // Both bounds are inclusive on p_cdate as full date-times, so an end value at midnight
            // excludes projects created later that same day.
            query.AddParam(GetParam(N47_Project_DAL.p_cdate,start), OperType.GreaterThanAndEquals);
            query.AddParam(GetParam(N47_Project_DAL.p_cdate,end), OperType.LessThanAndEquals);
            return QueryData(query);
        }

        /// <summary>
        /// Counts joined rows where any assignment is marked incomplete, or where a needed role has
        /// no assignment row at all (the left join gives null). It returns true only when that
        /// count is 0. Because only zero matters, the row multiplication from joining four child
        /// tables has no effect. A project id with no row also counts 0 and returns true.
        /// </summary>
        public bool IsComplete(Guid p_id)
        {
            string sCountSql = @"Select count(*) From N47_Project          
                            LEFT OUTER JOIN N47_ImageText ON N47_Project.p_id = N47_ImageText.it_pid  
                            LEFT OUTER JOIN N47_Photographer ON N47_Project.p_id = N47_Photographer.pr_pid  
                            LEFT OUTER JOIN N47_Planner ON N47_Project.p_id = N47_Planner.pl_pid  
                            LEFT OUTER JOIN N47_Servicer ON N47_Project.p_id = N47_Servicer.s_pid  
                     

                            where p_id = @p_id AND 
                            (
                                it_complete = 0 or pr_complete = 0 
                                or pl_complete = 0 or s_complete  = 0
                                or
                                (p_needPlanner=1 and pl_complete is null) 
                                or
                                (p_needImageText=1 and it_complete is null)or 
                                (p_needPhote=1 and  pr_complete is null) or
                                (p_needServicer=1 and s_complete is null) 
                            )

                            ";
            SqlParameter param = GetParam(N47_Project_DAL.p_id, p_id);
            if (Convert.ToInt32(SQLServerHelper.ExecuteScalar(WebConnection.ConnectionString,CommandType.Text, sCountSql, param))==0)
            {
                return true; 
            }else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the project needs no role at all, since the project row alone then
        /// matches. It also returns true when any assignment row for the project has a non-null
        /// completion value. A project that needs roles but whose assignments all have null
        /// completion returns false.
        /// </summary>
        public bool IsArrangement(Guid p_id)
        {
            string sCountSql = string.Format(@"Select count(*) From N47_Project
                            LEFT OUTER JOIN N47_ImageText ON N47_Project.p_id = N47_ImageText.it_pid
                            LEFT OUTER JOIN N47_Photographer ON N47_Project.p_id = N47_Photographer.pr_pid
                            LEFT OUTER JOIN N47_Planner ON N47_Project.p_id = N47_Planner.pl_pid
                            LEFT OUTER JOIN N47_Servicer ON N47_Project.p_id = N47_Servicer.s_pid

                            where p_id = @p_id AND
                            (
                            (p_needPlanner =0 AND  p_needImageText =0 AND p_needPhote =0 AND p_needServicer =0) or
                            it_complete is not null  or pr_complete is not null  
                            or pl_complete is not null  or s_complete  is not null 
                          
                            )

                       
                            ",N47_User_BLL.superAdmin.ToString());
            SqlParameter param = GetParam(N47_Project_DAL.p_id, p_id);
            if (Convert.ToInt32(SQLServerHelper.ExecuteScalar(WebConnection.ConnectionString, CommandType.Text, sCountSql, param)) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Stacks the user's completed assignments (complete = 1) from the four role tables with
        /// UNION ALL, then joins project and user rows for p_index, p_name and u_name. The result
        /// is ordered by assignment date.
        /// </summary>
        public DataTable EmployeeWorkStatistics(Guid user,DateTime dateStart, DateTime dateEnd)
        {
            // Each branch tags its rows with a literal role label; in a UNION the result column
            // takes the name "type" from the first branch. Dates are formatted as yyyy-MM-dd and
            // widened to the start of dateStart and 23:59:59 of dateEnd. When both dates are the
            // same day, this covers that whole day.
            string sql = string.Format(@"
            select p_index,type,u_name,p_name,p_cdate,cdate from ((
	            Select  '设计人员' as type,pl_uid as uid,pl_pid as pid ,pl_date as cdate From 
            	
	            N47_Planner 
            	
	            where pl_date between '{0} 00:00:00' AND '{1} 23:59:59' 
	            AND
	            pl_uid='{2}'
                AND
                pl_complete = 1
	            union ALL 
            	
	            select '图文人员' as 项目工作安排,it_uid as uid,it_pid as pid ,it_date as cdate from 
            	
	            N47_ImageText 
            	
	            where it_date between '{0} 00:00:00' AND '{1} 23:59:59'
	            AND
	            it_uid='{2}'
                AND
                it_complete = 1
	            union ALL 
            	
	            select '摄影人员' as 项目工作安排,pr_uid as uid,pr_pid as pid,pr_date as cdate from 
            	
	            N47_Photographer 
            	
	            where pr_date between '{0} 00:00:00' AND '{1} 23:59:59'
	            AND
	            pr_uid='{2}'
            	AND
                pr_complete = 1
	            union ALL 

	            select '制作人员' as 项目工作安排,s_uid as uid,s_pid as pid ,s_date as cdate from 
            	
	            N47_Servicer
            	
	            where s_date between '{0} 00:00:00' AND '{1} 23:59:59' 
	            AND
	            s_uid='{2}'
                AND
                s_complete = 1
            ) as t inner join N47_Project on pid = p_id ) inner join N47_User on uid = u_id order by cdate", dateStart.ToString("yyyy-MM-dd"),dateEnd.ToString("yyyy-MM-dd"),user.ToString());
            // Runs the text query on a connection of its own, outside any transaction, and returns
            // the filled table.
            return SQLServerHelper.DataTable(WebConnection.ConnectionString, CommandType.Text, sql);

        }
    }
}
