/*
 * Returns, as JSON, the material rows of one project for a logged-in admin, joined to the
 * project's name and the adding user's name and ordered by index. The current user record is
 * loaded first so that each row can carry isEdit and isDelete flags. Admins get both flags, the
 * project's owner gets both, the user who added the row may only edit, and anyone else gets
 * neither.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB_BLL;
using SB_DAL;
using SB_Common;
using SB_DBUtility;
using Jayrock.Json;
using SB_Model;
public partial class SB_admin_N47_Materiel_N47_Materiel_Dataview : System.Web.UI.Page
{
    N47_Materiel_BLL bll = new N47_Materiel_BLL();
    /// <summary>
    /// Current user's record, loaded in Page_Load and read for every row to work out that row's
    /// permissions.
    /// </summary>
    N47_User_Model model;
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        N47_User_BLL userBll = new N47_User_BLL();
        // The logged-in admin's id is held as a string and is parsed into a Guid to load the user
        // record.
        model = userBll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        JsonObject returnRes = new JsonObject();
        MyFrom from = new MyFrom(N47_Materiel_DAL.TableName);
        from.FastInnerJoin(N47_Materiel_DAL.TableName, N47_Project_DAL.TableName, N47_Materiel_DAL.m_pid, N47_Project_DAL.p_id);
        from.FastInnerJoin(N47_Materiel_DAL.TableName, N47_User_DAL.TableName, N47_Materiel_DAL.m_uid, N47_User_DAL.u_id);
        MyQuery query = new MyQuery(from);
        query.AddColumn(N47_Materiel_DAL.m_id);
        query.AddColumn(N47_Project_DAL.p_name);//m_pid
        query.AddColumn(N47_User_DAL.u_name);
        query.AddColumn(N47_Materiel_DAL.m_date);
        query.AddColumn(N47_Materiel_DAL.m_note);
        query.AddColumn(N47_Materiel_DAL.m_complete);
        query.AddColumn(N47_Materiel_DAL.m_uid); //投料人必须是当前用户
        query.AddColumn(N47_Project_DAL.p_uid); //项目负责人必须是当前用户
        query.AddOrder(N47_Materiel_DAL.m_index);
        // Limits the rows to one project; the pid request value is required and must parse as a
        // Guid, or the Guid constructor throws.
        query.AddParam(bll.GetParam(N47_Materiel_DAL.m_pid, new Guid(Request["pid"].ToString().Trim())), OperType.Equals);

        DataTable dt = bll.QueryData(query);


        JsonArray ja = new JsonArray();
        // These flags start true and are reassigned only for non-admin users, so for an admin
        // every row reports both as true.
        bool isEdit = true;
        bool isDelete = true;
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            JsonObject jo = new JsonObject();
            jo.Accumulate("id", dr[N47_Materiel_DAL.m_id].ToString());
            // These keys reuse the column names m_pid and m_uid but carry the joined project name
            // and user name for display.
            jo.Accumulate("m_pid", dr[N47_Project_DAL.p_name].ToString());
            jo.Accumulate("m_uid", dr[N47_User_DAL.u_name].ToString());
            jo.Accumulate("m_date", dr[N47_Materiel_DAL.m_date].ToString());
            jo.Accumulate("m_note", dr[N47_Materiel_DAL.m_note].ToString());
            jo.Accumulate("m_complete", dr[N47_Materiel_DAL.m_complete].ToString());
            if (!model.u_isAdmin)
            {
                // The project owner check runs first, so a user who both owns the project and
                // added the row may still delete it.
                if (model.u_id.ToString() == dr["p_uid"].ToString().Trim())
                {
                    isEdit = true;
                    isDelete = true;
                }
                else if (model.u_id.ToString() == dr["m_uid"].ToString().Trim())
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
            jo.Accumulate("isEdit", isEdit);
            jo.Accumulate("isDelete", isDelete);
            ja.Add(jo);
        }
        returnRes.Accumulate("rows", ja);
        Response.Write(returnRes);
        Response.End();
    }
}
