/*
 * Returns the servicer records of one project as JSON for a grid. It joins the servicer table to
 * the project and user tables, selects display columns plus both owner ids, filters on the pid
 * request value and orders by s_index. Each row is then flagged with isEdit and isDelete using the
 * logged-in user's model, which Page_Load loads before the query runs. The whole set is written as
 * {rows: [...]} and the response is ended.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB_Common;
using SB_BLL;
using System.Data.SqlClient;
using Jayrock.Json;
using SB_Model;
using SB_DBUtility;
using SB_DAL;

public partial class SB_admin_N47_Servicer_N47_Servicer_Dataview : System.Web.UI.Page
{
    private N47_Servicer_BLL bll = new N47_Servicer_BLL();
    /// <summary>
    /// Holds the logged-in admin user; it is set at the start of Page_Load and read in the row
    /// loop.
    /// </summary>
    private N47_User_Model model;
    protected void Page_Load(object sender, EventArgs e)
    {
        //验证登录
        N47_User_BLL.AdminNotLoginBack();

        N47_User_BLL userBll = new N47_User_BLL();
        // The stored user id string must parse as a Guid, or the Guid constructor throws.
        model = userBll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
        JsonObject json = new JsonObject();

        MyFrom from = new MyFrom(N47_Servicer_DAL.TableName);
        //关联项目表
        from.FastInnerJoin(N47_Servicer_DAL.TableName, N47_Project_DAL.TableName, N47_Servicer_DAL.s_pid, N47_Project_DAL.p_id);
        //关联用户表
        from.FastInnerJoin(N47_Servicer_DAL.TableName, N47_User_DAL.TableName, N47_Servicer_DAL.s_uid, N47_User_DAL.u_id);

        MyQuery query = new MyQuery(from);
        query.AddColumn(N47_Servicer_DAL.s_id);
        query.AddColumn(N47_Project_DAL.p_name);
        query.AddColumn(N47_User_DAL.u_name);
        query.AddColumn(N47_Servicer_DAL.s_date);
        query.AddColumn(N47_Servicer_DAL.s_note);
        query.AddColumn(N47_Servicer_DAL.s_complete);
        // s_uid and p_uid are selected only for the permission check below; they are not sent to
        // the client.
        query.AddColumn(N47_Servicer_DAL.s_uid);
        query.AddColumn(N47_Project_DAL.p_uid);

        //添加排序
        query.AddOrder(N47_Servicer_DAL.s_index);

        // pid must be present and be a valid Guid: if it is missing, ToString is called on null,
        // and if it is malformed, the Guid constructor throws FormatException.
        query.AddParam(bll.GetParam(N47_Servicer_DAL.s_pid, new Guid(Request["pid"].ToString().Trim())), OperType.Equals);
        DataTable dt = bll.QueryData(query);


        //返回结果集
        JsonArray res = new JsonArray();
        //添加是否可以编辑
        bool isEdit = true;
        //添加是否可以删除
        bool isDelete = true;
        // isEdit and isDelete are declared outside the loop and are only rewritten for non-admin
        // users, so for an admin every row keeps true for both.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            JsonObject jsonres = new JsonObject();
            jsonres.Accumulate("id", dr[N47_Servicer_DAL.s_id].ToString());
            // The s_pid and s_uid keys carry the joined project name and user name rather than
            // ids.
            jsonres.Accumulate("s_pid", dr[N47_Project_DAL.p_name].ToString());
            jsonres.Accumulate("s_uid", dr[N47_User_DAL.u_name].ToString());
            jsonres.Accumulate("s_date", dr[N47_Servicer_DAL.s_date].ToString());
            jsonres.Accumulate("s_note", dr[N47_Servicer_DAL.s_note].ToString());
            jsonres.Accumulate("s_complete", dr[N47_Servicer_DAL.s_complete].ToString());

            //求出是否可以编辑
            if (!model.u_isAdmin)
            {
                //是项目负责人，可以编辑该项目下的任意接待项,并且可以删除
                if (model.u_id.ToString() == dr["p_uid"].ToString().Trim())
                {
                    isEdit = true;
                    isDelete = true;
                }
                //不是项目负责人，只能编辑自己的接待项,但是不能删除
                else if (model.u_id.ToString() == dr["s_uid"].ToString().Trim())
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
            // Example for a non-admin: on a row they created in another user's project, isEdit is
            // true and isDelete is false. The project-owner test runs first, so an owner who also
            // created the row can delete it.
            jsonres.Accumulate("isEdit", isEdit);
            jsonres.Accumulate("isDelete", isDelete);
            res.Add(jsonres);
        }
        json.Accumulate("rows", res);
        // Ending the response keeps page markup from following the JSON.
        Response.Write(json);
        Response.End();
    }
}
