/*
 * Returns, as JSON, the photographer rows of one project for an admin grid, after requiring an
 * admin login. It builds a query that joins photographer records to their project and user,
 * filters by the pid request value and orders by pr_index. Each row becomes a JSON object with the
 * project and user names and isEdit and isDelete flags worked out from the logged-in user. The
 * JSON is written out and the response is ended, so no page markup follows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB_BLL;
using SB_Model;
using SB_DAL;
using SB_DBUtility;
using Jayrock.Json;

public partial class SB_admin_N47_Photographer_N47_Photographer_Dataview : System.Web.UI.Page
{
    /// <summary>
    /// 权限自用的
    /// </summary>
    private SB_Model.N47_User_Model model;
    //用于加载BLL
    SB_BLL.N47_Photographer_BLL bll = new N47_Photographer_BLL();

    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        SB_BLL.N47_User_BLL us_bll = new N47_User_BLL();
        // The logged-in user's model is loaded here because the per-row permission checks below
        // compare its u_id and u_isAdmin with each row.
        model = us_bll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
        JsonObject rq = new JsonObject();
        int total = 0;
        // 生成数据库查询实参 主表格
        MyFrom mf = new MyFrom(N47_Photographer_DAL.TableName);
        // Inner joins leave out photographer rows whose project or user record is missing.
        mf.FastInnerJoin(N47_Photographer_DAL.TableName, N47_Project_DAL.TableName, N47_Photographer_DAL.pr_pid, N47_Project_DAL.p_id);
        mf.FastInnerJoin(N47_Photographer_DAL.TableName, N47_User_DAL.TableName, N47_Photographer_DAL.pr_uid, N47_User_DAL.u_id);
        MyQuery q = new MyQuery(mf);
        q.AddColumn(N47_Photographer_DAL.pr_id);
        q.AddColumn(N47_Project_DAL.p_name);
        q.AddColumn(N47_User_DAL.u_name);
        q.AddColumn(N47_Photographer_DAL.pr_number);
        q.AddColumn(N47_Photographer_DAL.pr_date);
        q.AddColumn(N47_Photographer_DAL.pr_note);
        q.AddColumn(N47_Photographer_DAL.pr_complete);
        q.AddColumn(N47_Photographer_DAL.pr_uid);
        // p_uid and pr_uid are selected only to decide permissions; neither is copied into the
        // output.
        q.AddColumn(N47_Project_DAL.p_uid);
        q.AddOrder(N47_Photographer_DAL.pr_index);
        //查询参数
        q.AddParam(bll.GetParam(N47_Photographer_DAL.pr_pid, new Guid(Request["pid"].ToString().Trim())), OperType.Equals);
        //调用查询模式
        DataTable dt = bll.QueryData(q);

        //返回数据
        rq.Accumulate("total", total);
        JsonArray jaRow = new JsonArray();
            // The flags live outside the loop: for non-admins every row sets both, while for
            // admins they keep their initial true on every row.
            bool isEdit = true;
            bool isDelete = true;
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            JsonObject joLine = new JsonObject();
            joLine.Accumulate("id", dr[N47_Photographer_DAL.pr_id].ToString());
            // The pr_pid and pr_uid keys carry the project and user names, not the ids.
            joLine.Accumulate("pr_pid", dr[N47_Project_DAL.p_name].ToString());
            joLine.Accumulate("pr_uid", dr[N47_User_DAL.u_name].ToString());
            joLine.Accumulate("pr_number", dr[N47_Photographer_DAL.pr_number].ToString());
            joLine.Accumulate("pr_date", dr[N47_Photographer_DAL.pr_date].ToString());
            joLine.Accumulate("pr_note", dr[N47_Photographer_DAL.pr_note].ToString());
            joLine.Accumulate("pr_complete", dr[N47_Photographer_DAL.pr_complete].ToString());
            /* 权限操作*/
            if (!model.u_isAdmin)
            {
                //项目负责人 编辑删除
                if (model.u_id.ToString() == dr["p_uid"].ToString().Trim()) { isEdit = true; isDelete = true; }
                //录用摄影师 编辑
                else if (model.u_id.ToString() == dr["pr_uid"].ToString().Trim()) { isEdit = true; isDelete = false; }
                else                          { isEdit = false; isDelete = false; }
            }
            joLine.Accumulate("isEdit", isEdit);
            joLine.Accumulate("isDelete", isDelete);

            jaRow.Add(joLine);
        }
        rq.Accumulate("rows", jaRow);
        Response.Write(rq);
        Response.End();
    }
}
