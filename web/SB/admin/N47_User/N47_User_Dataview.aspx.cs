/*
 * Serves one page of users as JSON for a paged grid. When both rows and page are in the request,
 * it builds a column list and lets BuildQuery add name and login-name filters. It then runs a
 * paged query and writes an object holding the total count and the row array. Without both
 * parameters the page renders normally.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Model;
using SB_BLL;
using SB_DBUtility;
using SB_DAL;
using System.Data;
using Jayrock.Json;
public partial class SB_admin_N47_User_N47_User_Dataview : System.Web.UI.Page
{
    private N47_User_BLL bll = new N47_User_BLL();

    protected void Page_Load(object sender, EventArgs e)
    {

        N47_User_BLL.AdminNotLoginBack(); // 检测是否登陆
        // Both paging values must be present; a missing one skips the JSON path, and a non-numeric
        // one makes int.Parse throw.
        if (Request["rows"] != null && Request["page"] != null)
        {
            int row = int.Parse(Request["rows"].ToString());
            int page = int.Parse(Request["page"].ToString());
            JsonObject jo = new JsonObject();
            int total = 0;
            MyQuery query = new MyQuery(new MyFrom(N47_User_DAL.TableName));
            query.AddColumn(N47_User_DAL.u_id);
            query.AddColumn(N47_User_DAL.u_name);
            query.AddColumn(N47_User_DAL.u_sex);
            query.AddColumn(N47_User_DAL.u_user);
            query.AddColumn(N47_User_DAL.u_isLogin);
            query.AddColumn(N47_User_DAL.u_isAdmin);
            query.AddColumn(N47_User_DAL.u_role);
            query.AddColumn(N47_User_DAL.u_note);
            query.AddColumn(N47_User_DAL.u_cdate);
            query.AddOrder(N47_User_DAL.u_index);
            // Filters must be added before PageingQuery runs, since both the total and the page
            // rows come from this query.
            BuildQuery(query);
            // total is filled through the out parameter and sent next to the page rows so the grid
            // can work out how many pages exist.
            DataTable dt = bll.PageingQuery(page, row, query, out total);
            jo.Accumulate("total", total);
            JsonArray ja = new JsonArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                JsonObject item = new JsonObject();
                item.Accumulate("id", dr[N47_User_DAL.u_id].ToString());
                item.Accumulate("u_name", dr[N47_User_DAL.u_name].ToString());
                item.Accumulate("u_sex", dr[N47_User_DAL.u_sex].ToString());
                item.Accumulate("u_user", dr[N47_User_DAL.u_user].ToString());
                item.Accumulate("u_isLogin", dr[N47_User_DAL.u_isLogin].ToString());
                item.Accumulate("u_isAdmin", dr[N47_User_DAL.u_isAdmin].ToString());
                item.Accumulate("u_role", dr[N47_User_DAL.u_role].ToString());
                item.Accumulate("u_note", dr[N47_User_DAL.u_note].ToString());
                item.Accumulate("u_cdate", dr[N47_User_DAL.u_cdate].ToString());
                ja.Add(item);
            }
            jo.Accumulate("rows", ja);
            Response.Write(jo);
            Response.End();
        }
    }

    /// 
    /// 生成查询对象
    /// 
    public void BuildQuery(MyQuery query)
    {
        // Each filter is added only when its value is non-blank after trimming, so a
        // whitespace-only search box adds no condition; values match by substring (Contains).
        if (Request["u_name"] != null && Request["u_name"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_User_DAL.u_name, Request["u_name"].ToString().Trim()), OperType.Contains);
        }
        if (Request["u_user"] != null && Request["u_user"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_User_DAL.u_user, Request["u_user"].ToString().Trim()), OperType.Contains);
        }
    }
} 
