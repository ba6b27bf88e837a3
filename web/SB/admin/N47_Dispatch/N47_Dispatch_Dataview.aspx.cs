/*
 * Returns, as JSON, the dispatch records of one project for a grid on the admin pages. The page
 * checks the login and loads the current user. It joins dispatches to their project and their
 * assigned user, filters by the pid request value and orders by the dispatch index. Each row
 * becomes an object with display names and its own isEdit and isDelete flags, and the whole set is
 * sent under "rows" before the response is ended.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB_BLL;
using SB_DAL;
using SB_Model;
using System.Data;
using SB_DBUtility;
using SB_Common;
using Jayrock.Json;

public partial class SB_admin_N47_Dispatch_N47_Dispatch_Dataview : System.Web.UI.Page
{
    N47_Dispatch_BLL bll = new N47_Dispatch_BLL();
    /// <summary>
    /// Filled in Page_Load with the logged-in user, whose u_isAdmin and u_id decide the permissions
    /// on each row.
    /// </summary>
    N47_User_Model model = new N47_User_Model();          //登录后的用户实体模型
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        N47_User_BLL bll_user = new N47_User_BLL();
        model = bll_user.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        JsonObject json = new JsonObject();//总json对象

        //本语句返回的时json视图对象pid用
        MyFrom from = new MyFrom(N47_Dispatch_DAL.TableName);
        from.FastInnerJoin(N47_Dispatch_DAL.TableName, N47_Project_DAL.TableName, N47_Dispatch_DAL.d_pid, N47_Project_DAL.p_id);
        from.FastInnerJoin(N47_Dispatch_DAL.TableName, N47_User_DAL.TableName, N47_Dispatch_DAL.d_uid, N47_User_DAL.u_id);
        MyQuery myquery = new MyQuery(from);
        myquery.AddColumn(N47_Dispatch_DAL.d_id);
        myquery.AddColumn(N47_Project_DAL.p_name);
        myquery.AddColumn(N47_User_DAL.u_name);
        myquery.AddColumn(N47_Dispatch_DAL.d_date);
        myquery.AddColumn(N47_Dispatch_DAL.d_note);
        myquery.AddColumn(N47_Dispatch_DAL.d_complete);
        myquery.AddColumn(N47_Dispatch_DAL.d_uid);

        // p_uid and d_uid are selected only for the permission check below and are not sent to the
        // client.
        myquery.AddColumn(N47_Project_DAL.p_uid);
        myquery.AddOrder(N47_Dispatch_DAL.d_index);
        // A missing pid throws on ToString, and a value that is not a Guid throws in the Guid
        // constructor, so the page needs a well-formed pid.
        myquery.AddParam(bll.GetParam(N47_Dispatch_DAL.d_pid, new Guid(Request["pid"].ToString().Trim())), OperType.Equals);


        DataTable dt = bll.QueryData(myquery);
        JsonArray jsonarr = new JsonArray();
        bool isEdit = true;
        bool isDelete = true;
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow r = dt.Rows[i];
            JsonObject jsonobj = new JsonObject();
            jsonobj.Accumulate("id", r[N47_Dispatch_DAL.d_id].ToString());
            // The d_pid and d_uid keys carry the project and user names, not their ids.
            jsonobj.Accumulate("d_pid", r[N47_Project_DAL.p_name].ToString());
            jsonobj.Accumulate("d_uid", r[N47_User_DAL.u_name].ToString());
            jsonobj.Accumulate("d_date", r[N47_Dispatch_DAL.d_date].ToString());
            jsonobj.Accumulate("d_note", r[N47_Dispatch_DAL.d_note].ToString());
            jsonobj.Accumulate("d_complete", r[N47_Dispatch_DAL.d_complete].ToString());

            // Admins skip this block, so both flags keep their initial true on every row. For
            // other users each row sets both flags anew: the project's owner may edit and delete,
            // the assigned user may only edit, and anyone else may do neither.
            if (!model.u_isAdmin)
            {
                if (model.u_id.ToString() == r["p_uid"].ToString().Trim())
                {
                    isEdit = true;
                    isDelete = true;
                }
                else if (model.u_id.ToString() == r["d_uid"].ToString().Trim())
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
            jsonobj.Accumulate("isEdit", isEdit);
            jsonobj.Accumulate("isDelete", isDelete);
            jsonarr.Add(jsonobj);
        }
        json.Accumulate("rows", jsonarr);


        Response.Write(json);
        // Ending the response keeps the page markup out of the JSON output.
        Response.End();

    }
}
