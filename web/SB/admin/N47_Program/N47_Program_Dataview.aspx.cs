/*
 * Returns, as JSON, the programs of one project for an admin page. Page_Load checks the admin
 * login and loads the current user's record. It then queries the programs joined with their
 * project and user, keeps those whose pm_pid matches the "pid" request value, and orders them by
 * pm_index. Each row becomes an object with isEdit and isDelete flags, and the list is written out
 * as {"rows": [...]}.
 */
using System;
using System.Data;

using SB_Common;
using SB_BLL;
using Jayrock.Json;

public class SB_admin_N47_Program_N47_Program_Dataview : System.Web.UI.Page
{
    private N47_Program_BLL bll = new N47_Program_BLL();
    SB_Model.N47_User_Model model;
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        N47_User_BLL ubll = new N47_User_BLL();
        // The logged-in user's record, read below to set the edit and delete rights for each row.
        model = ubll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        JsonObject result = new JsonObject();

        SB_DBUtility.MyFrom Myfrom = new SB_DBUtility.MyFrom(SB_DAL.N47_Program_DAL.TableName);
        Myfrom.FastInnerJoin(SB_DAL.N47_Program_DAL.TableName, SB_DAL.N47_Project_DAL.TableName, SB_DAL.N47_Program_DAL.pm_pid, SB_DAL.N47_Project_DAL.p_id);
        Myfrom.FastInnerJoin(SB_DAL.N47_Program_DAL.TableName, SB_DAL.N47_User_DAL.TableName, SB_DAL.N47_Program_DAL.pm_uid, SB_DAL.N47_User_DAL.u_id);

        SB_DBUtility.MyQuery Myquery = new SB_DBUtility.MyQuery(Myfrom);

        Myquery.AddColumn(SB_DAL.N47_Program_DAL.pm_id);
        Myquery.AddColumn(SB_DAL.N47_Project_DAL.p_name);
        Myquery.AddColumn(SB_DAL.N47_User_DAL.u_name);
        Myquery.AddColumn(SB_DAL.N47_Program_DAL.pm_date);
        Myquery.AddColumn(SB_DAL.N47_Program_DAL.pm_note);
        Myquery.AddColumn(SB_DAL.N47_Program_DAL.pm_complete);
        Myquery.AddColumn(SB_DAL.N47_Program_DAL.pm_uid);
        Myquery.AddColumn(SB_DAL.N47_Project_DAL.p_uid);

        Myquery.AddOrder(SB_DAL.N47_Program_DAL.pm_index);
        // If pid is missing, ToString throws; if it is not a Guid, the Guid constructor throws.
        Myquery.AddParam(bll.GetParam(SB_DAL.N47_Program_DAL.pm_pid, new Guid(Request["pid"].ToString().Trim())), SB_DBUtility.OperType.Equals);

        DataTable table = bll.QueryData(Myquery);

        JsonArray arr = new JsonArray();

        // The flags start true and only non-admins reassign them, so every row shown to an admin
        // gets true for both.
        bool isEdit = true;
        bool isDelete = true;

        for (int i = 0; i < table.Rows.Count; i++)
        {
            DataRow row = table.Rows[i];

            JsonObject ret = new JsonObject();

            ret.Accumulate("id", row[SB_DAL.N47_Program_DAL.pm_id].ToString());

            // These keys keep the id column names but carry the project and user names from the
            // joins.
            ret.Accumulate("pm_pid", row[SB_DAL.N47_Project_DAL.p_name].ToString());
            ret.Accumulate("pm_uid", row[SB_DAL.N47_User_DAL.u_name].ToString());
            ret.Accumulate("pm_date", row[SB_DAL.N47_Program_DAL.pm_date].ToString());
            ret.Accumulate("pm_note", row[SB_DAL.N47_Program_DAL.pm_note].ToString());
            ret.Accumulate("pm_complete", row[SB_DAL.N47_Program_DAL.pm_complete].ToString());
            
            
            if (!model.u_isAdmin)
            {
                // The project owner may edit and delete. The program's own user may only edit, so
                // p_uid≠me with pm_uid=me gives isEdit true and isDelete false. Anyone else gets
                // neither.
                if (model.u_id.ToString() == row["p_uid"].ToString().Trim())
                {
                    isEdit = true;
                    isDelete = true;
                }
                else if (model.u_id.ToString() == row["pm_uid"].ToString().Trim())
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

            ret.Accumulate("isEdit", isEdit);
            ret.Accumulate("isDelete", isDelete);


            arr.Add(ret);
        }

        result.Accumulate("rows", arr);

        Response.Write(result);
        // Ends the response right after the JSON, so nothing else is written to it.
        Response.End();
    }

}
