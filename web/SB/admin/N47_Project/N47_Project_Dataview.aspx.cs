/*
 * Serves a paged JSON list of projects, each with its customer name, to a grid request that
 * carries rows and page. Page_Load loads the signed-in user and limits ordinary users to projects
 * they created or are assigned to in one of four role tables. It then hands the query to
 * BuildQuery, which adds one condition for each non-empty request filter. For the status filters
 * BuildQuery uses p_notPlan, p_complete and p_AllowWork, each of which compares a correlated count
 * over the four role tables with zero. Each returned row carries price fields that depend on the
 * user's role, three status flags and edit rights.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_DBUtility;
using SB_Common;
using SB_BLL;
using SB_DAL;
using SB_Model;
using Jayrock.Json;
using System.Data;

/// <summary>
/// 功能描述：项目示编辑
/// </summary>
public partial class SB_admin_N47_Project_N47_Project_Dataview : System.Web.UI.Page
{
    /// <summary>
    /// Shared by Page_Load, BuildQuery's filters and the per-row status checks.
    /// </summary>
    private N47_Project_BLL bll = new N47_Project_BLL();
    /// <summary>
    /// Current user, set at the start of Page_Load. Its u_isAdmin and u_role decide the owner
    /// filter, which price fields are shown and the edit rights.
    /// </summary>
    private N47_User_Model model;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Called before anything reads the admin user id.
        N47_User_BLL.AdminNotLoginBack();

        N47_User_BLL ubll = new N47_User_BLL();
        // new Guid throws if the stored id text is missing or is not a GUID, so the page fails
        // here rather than going on without a user.
        model = ubll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        // Only a grid request that carries both rows and page gets JSON; for any other request
        // Page_Load returns and the page renders normally.
        if (Request["rows"] != null && Request["page"] != null)
        {
            // int.Parse throws if either value is missing or not a number. rows is the page size
            // and page is the page index, both passed to PageingQuery.
            int pagesize = int.Parse(Request["rows"].ToString());
            int pageindex = int.Parse(Request["page"].ToString());
            // Guid.Empty means no owner filter is applied.
            Guid cuserid = Guid.Empty;//拥有者
            // A user who is neither admin nor SYS role is limited to their own projects unless the
            // request carries all. Admins and SYS users see every project, or only those of p_user
            // when it is given.
            if (!model.u_isAdmin && model.u_role != (int)N47_User_Role.SYS)
            {
                if (Request["all"] == null)
                {
                    cuserid = model.u_id;
                }
            }
            else if (Request["p_user"] != null && Request["p_user"].ToString() != string.Empty)
            {
                cuserid = PageValidate.isGuid(Request["p_user"].ToString());
            }
            JsonObject jobj = new JsonObject();
            int rowCount = 0;
            // The project table is inner-joined to the customer table on p_customer = c_id, so a
            // project whose customer row is missing is left out.
            MyFrom myfrom = new MyFrom(N47_Project_DAL.TableName, true);
            myfrom.FastInnerJoin(N47_Project_DAL.TableName, N47_Customer_DAL.TableName, N47_Project_DAL.p_customer, N47_Customer_DAL.c_id);

            MyQuery query = new MyQuery(myfrom);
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
            query.AddColumn(N47_Project_DAL.p_spe);
            query.AddColumn(N47_Project_DAL.p_quantity);
            query.AddColumn(N47_Project_DAL.p_unitPrice);
            query.AddColumn(N47_Project_DAL.p_unit);
            query.AddColumn(N47_Project_DAL.p_material);
            query.AddColumn(N47_Project_DAL.p_internalMaterial);
            query.AddColumn(N47_Project_DAL.p_outMaterial);
            query.AddColumn(N47_Project_DAL.p_technology);
            query.AddColumn(N47_Project_DAL.p_binding);
            query.AddColumn(N47_Project_DAL.p_index);
            query.AddColumn(N47_Project_DAL.p_program);
            query.AddColumn(N47_Project_DAL.p_production);
            query.AddColumn(N47_Project_DAL.p_materiel);
            query.AddColumn(N47_Project_DAL.p_dispatch);

            // Total price, rounded to two places, with nulls counted as 0. For example, unit price
            // 2.5 and quantity 3 give 7.5, and a null price gives 0.
            query.AddColumn(string.Format("round(isNull({0},0) * isNull({1},0),2) as p_sumPrice", N47_Project_DAL.p_unitPrice, N47_Project_DAL.p_quantity));
            // Replaces the order-taker id with that user's name under the p_orderTakers column
            // name, so the row's p_orderTakers holds a name and not an id.
            query.AddColumn(string.Format("(Select {0} From {1} where {2}={3})", N47_User_DAL.u_name, N47_User_DAL.TableName, N47_User_DAL.u_id, N47_Project_DAL.p_orderTakers), N47_Project_DAL.p_orderTakers);
            // Does the same for p_uid. The raw id is kept as createUser for the ownership checks
            // in the row loop.
            query.AddColumn(string.Format("(Select {0} From {1} where {2}={3})", N47_User_DAL.u_name, N47_User_DAL.TableName, N47_User_DAL.u_id, N47_Project_DAL.p_uid), N47_Project_DAL.p_uid);
            query.AddColumn(N47_Project_DAL.p_uid, "createUser");
            query.AddOrder(N47_Project_DAL.p_index, true);
            //按经办人查询
            if (cuserid != Guid.Empty)
            {
                // Each condition matches when the owner appears in the image-text, photographer,
                // planner or servicer table for this project, or created it. All five carry true,
                // the flag the status helpers pass as isOr.
                query.AddParam(string.Format("exists(Select * from {0} where {1} = '{{{2}}}' AND {3}={4} )", N47_ImageText_DAL.TableName, N47_ImageText_DAL.it_uid, cuserid, N47_ImageText_DAL.it_pid, N47_Project_DAL.p_id), true);
                query.AddParam(string.Format("exists(Select * from {0} where {1} = '{{{2}}}' AND {3}={4} )", N47_Photographer_DAL.TableName, N47_Photographer_DAL.pr_uid, cuserid, N47_Photographer_DAL.pr_pid, N47_Project_DAL.p_id), true);
                query.AddParam(string.Format("exists(Select * from {0} where {1} = '{{{2}}}' AND {3}={4} )", N47_Planner_DAL.TableName, N47_Planner_DAL.pl_uid, cuserid, N47_Planner_DAL.pl_pid, N47_Project_DAL.p_id), true);
                query.AddParam(string.Format("exists(Select * from {0} where {1} = '{{{2}}}' AND {3}={4} )", N47_Servicer_DAL.TableName, N47_Servicer_DAL.s_uid, cuserid, N47_Servicer_DAL.s_pid, N47_Project_DAL.p_id), true);
                query.AddParam(bll.GetParam(N47_Project_DAL.p_uid, cuserid), OperType.Equals, true);
            }
            // Request filters are added after the owner conditions.
            BuildQuery(query);
            // rowCount receives the total across all pages and fills the grid's total field.
            DataTable dt = bll.PageingQuery(pageindex, pagesize, query, out rowCount);
            jobj.Accumulate("total", rowCount);
            JsonArray array = new JsonArray();
            // canEdit stays true for admins, because only non-admins recompute it for each row.
            bool canEdit = true, isCreate = true;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];

                JsonObject o = new JsonObject();
                // A text comparison of the current user's id with the trimmed creator id.
                isCreate = model.u_id.ToString() == dr["createUser"].ToString().Trim();
                o.Accumulate("isCreate", isCreate);
                o.Accumulate("id", dr[N47_Project_DAL.p_id].ToString());
                o.Accumulate("p_name", dr[N47_Project_DAL.p_name].ToString());
                o.Accumulate("p_customer", dr[N47_Customer_DAL.c_name].ToString());
                o.Accumulate("p_depart", dr[N47_Project_DAL.p_depart].ToString());
                o.Accumulate("p_linkman", dr[N47_Project_DAL.p_linkman].ToString());
                o.Accumulate("p_tel", dr[N47_Project_DAL.p_tel].ToString());
                o.Accumulate("p_qq", dr[N47_Project_DAL.p_qq].ToString());
                o.Accumulate("p_contact", dr[N47_Project_DAL.p_contact].ToString());
                o.Accumulate("p_note", dr[N47_Project_DAL.p_note].ToString());
                o.Accumulate("p_orderTakers", dr[N47_Project_DAL.p_orderTakers].ToString());
                o.Accumulate("p_uid", dr[N47_Project_DAL.p_uid].ToString());
                o.Accumulate("p_address", dr[N47_Project_DAL.p_address].ToString());
                o.Accumulate("p_cdate", dr[N47_Project_DAL.p_cdate].ToString());
                o.Accumulate("p_spe", dr[N47_Project_DAL.p_spe].ToString());
                o.Accumulate("p_quantity", dr[N47_Project_DAL.p_quantity].ToString());
                o.Accumulate("p_unit", dr[N47_Project_DAL.p_unit].ToString());
                o.Accumulate("p_program", dr[N47_Project_DAL.p_program].ToString());
                o.Accumulate("p_production", dr[N47_Project_DAL.p_production].ToString());
                o.Accumulate("p_materiel", dr[N47_Project_DAL.p_materiel].ToString());
                o.Accumulate("p_dispatch", dr[N47_Project_DAL.p_dispatch].ToString());
                // Admins get the price fields on every row, and SYS-role users only on projects
                // they created. Other users get no p_unitPrice or p_sumPrice keys at all.
                if (model.u_isAdmin)
                {
                    o.Accumulate("p_unitPrice", dr[N47_Project_DAL.p_unitPrice].ToString());
                    o.Accumulate("p_sumPrice", dr["p_sumPrice"].ToString());
                }
                else if (model.u_role == (int)N47_User_Role.SYS)
                {
                    if (isCreate)
                    {
                        o.Accumulate("p_unitPrice", dr[N47_Project_DAL.p_unitPrice].ToString());
                        o.Accumulate("p_sumPrice", dr["p_sumPrice"].ToString());
                    }
                }
                o.Accumulate("p_index", dr["p_index"].ToString());
                o.Accumulate("p_material", dr[N47_Project_DAL.p_material].ToString());
                o.Accumulate("p_internalMaterial", dr[N47_Project_DAL.p_internalMaterial].ToString());
                o.Accumulate("p_outMaterial", dr[N47_Project_DAL.p_outMaterial].ToString());
                o.Accumulate("p_technology", dr[N47_Project_DAL.p_technology].ToString());
                o.Accumulate("p_binding", dr[N47_Project_DAL.p_binding].ToString());
                Guid pid = new Guid(dr[N47_Project_DAL.p_id].ToString());
                // Each row makes at most two BLL calls, because IsComplete runs only when the
                // project is arranged. A project that is not arranged sets p_notPlan, one that is
                // arranged but incomplete sets p_march, and one that is arranged and complete sets
                // p_complete, so exactly one flag is true.
                bool isArrangement = bll.IsArrangement(pid);
                bool p_march = false;
                bool p_complete = false;
                if (isArrangement)
                {
                    p_complete = bll.IsComplete(pid);
                    if (!p_complete)
                    {
                        p_march = true;
                    }
                }
                o.Accumulate("p_notPlan", !isArrangement);
                o.Accumulate("p_march", p_march);
                o.Accumulate("p_complete", p_complete);
                // Non-admins, SYS role included, may edit and delete only the projects they
                // created.
                if (!model.u_isAdmin)
                {
                    canEdit = model.u_id.ToString() == dr["createUser"].ToString().Trim();
                }
                o.Accumulate("isEdit", canEdit);
                o.Accumulate("isDelete", canEdit);
                array.Add(o);
            }
            jobj.Accumulate("rows", array);
            // Response.End stops the page after the JSON, so no page markup follows it.
            Response.Write(jobj);
            Response.End();
        }
    }

    /// <summary>
    /// A filter is applied only when its request value is non-empty after trimming. Ids are parsed
    /// with new Guid and p_index with Convert.ToInt32, both of which throw on malformed input.
    /// p_name and c_name match with Contains, and every other filter with Equals.
    /// </summary>
    public void BuildQuery(MyQuery query)
    {
        if (Request["p_id"] != null && Request["p_id"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_id, new Guid(Request["p_id"].ToString().Trim())), OperType.Equals);
        }
        if (Request["p_name"] != null && Request["p_name"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_name, Request["p_name"].ToString().Trim()), OperType.Contains);
        }
        if (Request["p_customer"] != null && Request["p_customer"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_customer, new Guid(Request["p_customer"].ToString().Trim())), OperType.Equals);
        }
        if (Request["c_name"] != null && Request["c_name"].ToString().Trim() != string.Empty)
        {
            N47_Customer_BLL customerBLL = new N47_Customer_BLL();
            // c_name is a column of the joined customer table, so the customer BLL builds this
            // parameter.
            query.AddParam(customerBLL.GetParam(N47_Customer_DAL.c_name, Request["c_name"].ToString().Trim()), OperType.Contains);
        }
        if (Request["p_depart"] != null && Request["p_depart"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_depart, Request["p_depart"].ToString().Trim()), OperType.Equals);
        }
        if (Request["p_linkman"] != null && Request["p_linkman"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_linkman, Request["p_linkman"].ToString().Trim()), OperType.Equals);
        }
        if (Request["p_tel"] != null && Request["p_tel"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_tel, Request["p_tel"].ToString().Trim()), OperType.Equals);
        }
        if (Request["p_qq"] != null && Request["p_qq"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_qq, Request["p_qq"].ToString().Trim()), OperType.Equals);
        }
        if (Request["p_contact"] != null && Request["p_contact"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_contact, Request["p_contact"].ToString().Trim()), OperType.Equals);
        }
        if (Request["p_note"] != null && Request["p_note"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_note, Request["p_note"].ToString().Trim()), OperType.Equals);
        }
        if (Request["p_index"] != null && Request["p_index"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_index, Convert.ToInt32(Request["p_index"].ToString().Trim())), OperType.Equals);
        }
        if (Request["p_orderTakers"] != null && Request["p_orderTakers"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_orderTakers, new Guid(Request["p_orderTakers"].ToString().Trim())), OperType.Equals);
        }
        if (Request["p_uid"] != null && Request["p_uid"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Project_DAL.p_uid, new Guid(Request["p_uid"].ToString().Trim())), OperType.Equals);
        }
        //未安排
        if (Request["p_notPlan"] != null && Request["p_notPlan"].ToString().Trim() == "true")
        {
            // Keeps projects with a zero arranged count: the project needs at least one role, but
            // none of its role rows has a completion value.
            p_notPlan(query, false, false, 1);
        }
        //部分未完成
        if (Request["p_march"] != null && Request["p_march"].ToString().Trim() == "true")
        {
            // Keeps projects that are arranged but still have work outstanding, which matches
            // p_march in the row flags.
            p_notPlan(query, true, false, 1);
            p_complete(query, false, false, 1);
        }
        //已完成
        if (Request["p_complete"] != null && Request["p_complete"].ToString().Trim() == "true")
        {
            // Keeps projects that are arranged and have nothing outstanding.
            p_notPlan(query, true, false, 1);
            p_complete(query, true, false, 1);
        }
        //未完成
        if (Request["p_complete"] != null && Request["p_complete"].ToString().Trim() == "no")
        {
            // Unlike the other status filters, both of these conditions are passed with isOr true
            // in group 1.
            p_notPlan(query, false, true, 1);
            p_complete(query, false, true, 1);
        }
        if (Request["p_AllowWork"] != null && Request["p_AllowWork"].ToString().Trim() == "true")
        {
            p_AllowWork(query);
        }
    }

    /// <summary>
    /// 是否安排
    /// </summary>
    /// <param name="query"></param>
    /// <param name="isPlan"></param>
    private void p_notPlan(MyQuery query, bool isPlan, bool isOr, int group)
    {
        // The subquery aliases its own copy of the project as p, so N47_Project.p_id refers to the
        // outer row. It counts joined rows where the project needs no role, or where any role row
        // has a non-null completion value; the LEFT JOINs leave completion null when a role has no
        // row. Several role rows multiply the count, so only zero versus nonzero matters. isPlan
        // true keeps counts above 0.
        string sql = string.Format(@" (
			    Select count(*) From N47_Project as p
                            LEFT OUTER JOIN N47_ImageText ON p.p_id = N47_ImageText.it_pid
                            LEFT OUTER JOIN N47_Photographer ON p.p_id = N47_Photographer.pr_pid
                            LEFT OUTER JOIN N47_Planner ON p.p_id = N47_Planner.pl_pid
                            LEFT OUTER JOIN N47_Servicer ON p.p_id = N47_Servicer.s_pid
                   
                            where p.p_id = N47_Project.p_id
                            AND 
                            (
                              (p_needPlanner =0 AND  p_needImageText =0 AND p_needPhote =0 AND p_needServicer =0) or
                            it_complete is not null  or pr_complete is not null  
                            or pl_complete is not null  or s_complete  is not null 
                    
                            ) 
			) {0}  ", isPlan ? " >0 " : "=0");

        query.AddParam(sql, isOr, group);
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    /// <param name="query"></param>
    /// <param name="isComplete"></param>
    private void p_complete(MyQuery query, bool isComplete, bool isOr, int group)
    {
        // Counts outstanding work: a role row whose completion is 0, or a needed role that has no
        // row. isComplete true keeps projects with no outstanding work. Example: a project needs a
        // planner and a photographer and has one planner row with pl_complete 1 but no
        // photographer row. The photographer term matches, the count is 1 and the project is
        // incomplete, while p_notPlan counts it as arranged through pl_complete.
        string sql = string.Format(@"
                (Select count(*) From N47_Project  as p        
                            LEFT OUTER JOIN N47_ImageText ON p.p_id = N47_ImageText.it_pid  
                            LEFT OUTER JOIN N47_Photographer ON p.p_id = N47_Photographer.pr_pid  
                            LEFT OUTER JOIN N47_Planner ON p.p_id = N47_Planner.pl_pid  
                            LEFT OUTER JOIN N47_Servicer ON p.p_id = N47_Servicer.s_pid  
                    
                            where p.p_id = N47_Project.p_id AND 
                            (
                                it_complete = 0 or pr_complete = 0 
                                or pl_complete = 0 or s_complete  = 0
                                or
                                (p_needPlanner=1 and pl_complete is null) 
                                or
                                (p_needImageText=1 and it_complete is null)or 
                                (p_needPhote=1 and  pr_complete is null) or
                                (p_needServicer=1 and s_complete is null) 

                            ) ){0}
            ", isComplete ? " =0 " : ">0");
        query.AddParam(sql, isOr, group);
    }
    /// <summary>
    /// 允许操作
    /// </summary>
    /// <param name="query"></param>
    public void p_AllowWork(MyQuery query)
    {
        // Matches projects with at least one needed role that has no assignment row, judged by
        // that role's id being null after the LEFT JOIN. The example above matches through its
        // missing photographer.
        string sql = @"(
                Select count(*) From N47_Project  as p        
                LEFT OUTER JOIN N47_ImageText ON p.p_id = N47_ImageText.it_pid  
                LEFT OUTER JOIN N47_Photographer ON p.p_id = N47_Photographer.pr_pid  
                LEFT OUTER JOIN N47_Planner ON p.p_id = N47_Planner.pl_pid  
                LEFT OUTER JOIN N47_Servicer ON p.p_id = N47_Servicer.s_pid

               where p.p_id = N47_Project.p_id AND (

                (p.p_needPlanner=1 AND pl_id is null) or
                (p.p_needImageText=1 AND it_id is null)or 
                (p.p_needPhote=1 AND  pr_id is null) or
                (p.p_needServicer=1 AND s_id is null) 

                )
                ) >0";

        query.AddParam(sql, false);
    }
}
