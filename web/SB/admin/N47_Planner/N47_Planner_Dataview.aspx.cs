/*
 * Returns, as JSON, the planner entries of one project for an admin grid, with per-row edit and
 * delete permissions for the logged-in user. A query joins the planner table to the project and
 * user tables, filters on the project id from the request and sorts by pl_index. Each result row
 * becomes a JSON object holding display names plus isEdit/isDelete flags, and the page writes
 * {"rows": [...]} and ends the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data;
using System.Data.SqlClient;
using SB_BLL;
using SB_Model;
using SB_DAL;
using SB_DBUtility;
using SB_Common;
using Jayrock.Json;

public partial class SB_admin_N47_Planner_N47_Planner_Dataview : System.Web.UI.Page
{
    private N47_Planner_BLL bll = new N47_Planner_BLL();
    private N47_User_Model model;
   
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        N47_User_BLL userBll = new N47_User_BLL();
        // The current user's model is needed later to decide each row's isEdit and isDelete flags.
        model = userBll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        JsonObject Data = new JsonObject();

        MyFrom clsFrom = new MyFrom(N47_Planner_DAL.TableName);
        clsFrom.FastInnerJoin(N47_Planner_DAL.TableName, N47_Project_DAL.TableName, N47_Planner_DAL.pl_pid, N47_Project_DAL.p_id);
        clsFrom.FastInnerJoin(N47_Planner_DAL.TableName, N47_User_DAL.TableName, N47_Planner_DAL.pl_uid, N47_User_DAL.u_id);

        MyQuery clsQuery = new MyQuery(clsFrom);

        clsQuery.AddColumn(N47_Planner_DAL.pl_id);
        clsQuery.AddColumn(N47_Project_DAL.p_name);
        clsQuery.AddColumn(N47_User_DAL.u_name);
        clsQuery.AddColumn(N47_Planner_DAL.pl_date);
        clsQuery.AddColumn(N47_Planner_DAL.pl_note);
        clsQuery.AddColumn(N47_Planner_DAL.pl_complete);
        // pl_uid and p_uid are selected only for the permission check below; they are not written
        // to the JSON.
        clsQuery.AddColumn(N47_Planner_DAL.pl_uid);
        clsQuery.AddColumn(N47_Project_DAL.p_uid);


        clsQuery.AddOrder(N47_Planner_DAL.pl_index);
        // The "pid" request value must be a GUID string: if it is missing, ToString throws, and if
        // it is malformed, the Guid constructor throws.
        clsQuery.AddParam(bll.GetParam(N47_Planner_DAL.pl_pid, new Guid(Request["pid"].ToString().Trim())), OperType.Equals);

        DataTable tbl = bll.QueryData(clsQuery);

        JsonArray rows = new JsonArray();

        // These start true and are never changed for an admin, so every row an admin sees allows
        // both edit and delete.
        bool isEdit=true, isDelete=true;
       
        for (int i = 0; i < tbl.Rows.Count; i++)
        {
            DataRow row = tbl.Rows[i];
            JsonObject arrRow = new JsonObject();
            arrRow.Accumulate("id", row[N47_Planner_DAL.pl_id].ToString());
            // The key pl_pid carries the project name and pl_uid carries the user name, not the
            // ids.
            arrRow.Accumulate("pl_pid", row[N47_Project_DAL.p_name].ToString());
            arrRow.Accumulate("pl_uid", row[N47_User_DAL.u_name].ToString());
            arrRow.Accumulate("pl_date", row[N47_Planner_DAL.pl_date].ToString());
            arrRow.Accumulate("pl_note", row[N47_Planner_DAL.pl_note].ToString());
            arrRow.Accumulate("pl_complete", row[N47_Planner_DAL.pl_complete].ToString());

            if (!model.u_isAdmin)
            {
                // The project owner is checked first, so an owner who also created the entry gets
                // full rights. A user who only created the entry gets isEdit true and isDelete
                // false, and anyone else gets false for both. Each branch sets both flags, so
                // values from an earlier row never carry over.
                if (model.u_id.ToString() == row["p_uid"].ToString().Trim())
                {
                    isEdit = true;
                    isDelete = true;

                }
                else if (model.u_id.ToString() == row["pl_uid"].ToString().Trim()) 
                {
                    isEdit = true;
                    isDelete = false;
                }
                else 
                {
                    isEdit = false;
                    isDelete = false;
                
                }
 
            }
            arrRow.Accumulate("isEdit", isEdit);
            arrRow.Accumulate("isDelete", isDelete);


            rows.Add(arrRow);
        }
        Data.Accumulate("rows", rows);
        Response.Write(Data);
        // Response.End stops the page here, so only the JSON reaches the client.
        Response.End();
    }
}
