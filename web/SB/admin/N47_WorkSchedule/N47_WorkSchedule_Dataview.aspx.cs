/*
 * Serves a JSON page of work schedules for a data grid, but only when the request carries both
 * `rows` and `page`; otherwise the page renders normally. Page_Load loads the current user into
 * `model`, builds a query joining schedules to projects and users, and lets BuildQuery add filters
 * from the request. It then runs the paged query and writes `total` plus one object per row. Each
 * row carries `isEdit` and `isDelete` flags: true for admins, and for other users only on rows
 * they created.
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
using SB_Model;
using SB_DBUtility;
using SB_DAL;
using Jayrock.Json; 


public partial class SB_admin_N47_WorkSchedule_N47_WorkSchedule_Dataview : System.Web.UI.Page
{
    /// <summary>
    /// Shared by Page_Load, which runs the paged query, and BuildQuery, which builds the filter
    /// parameters.
    /// </summary>
    SB_BLL.N47_WorkSchedule_BLL bll = new SB_BLL.N47_WorkSchedule_BLL();
    /// <summary>
    /// The logged-in user, set in Page_Load and read in the row loop to decide the edit and delete
    /// flags.
    /// </summary>
    SB_Model.N47_User_Model model;
    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();
        SB_BLL.N47_User_BLL userBll = new SB_BLL.N47_User_BLL();
        // The user id comes back from getUser as text; `new Guid` throws if it is not a valid
        // Guid.
        model = userBll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
        
        // Only a request with both paging values gets a JSON answer.
        if (Request["rows"] != null && Request["page"] != null)
        {
            // `rows` is the page size and `page` the page number; int.Parse throws on non-numeric
            // text.
            int pageRows = int.Parse(Request["rows"].ToString());
            int nowPage = int.Parse(Request["page"].ToString());
            JsonObject result = new JsonObject();
            int totalCount = 0;
            bool isEdit, isDelete;

            // Both joins start from the schedule table and match `ws_pid` to `p_id` and `ws_uid`
            // to `u_id`, so the query can fill in project and user names.
            MyFrom from = new MyFrom(N47_WorkSchedule_DAL.TableName);
            from.FastInnerJoin(N47_WorkSchedule_DAL.TableName, N47_Project_DAL.TableName, N47_WorkSchedule_DAL.ws_pid, N47_Project_DAL.p_id);
            from.FastInnerJoin(N47_WorkSchedule_DAL.TableName, N47_User_DAL.TableName, N47_WorkSchedule_DAL.ws_uid, N47_User_DAL.u_id);

            MyQuery query = new MyQuery(from);
            query.AddColumn(N47_WorkSchedule_DAL.ws_id);
            query.AddColumn(N47_Project_DAL.p_name);
            query.AddColumn(N47_User_DAL.u_name);
            query.AddColumn(N47_WorkSchedule_DAL.ws_date);
            query.AddColumn(N47_WorkSchedule_DAL.ws_content);
            query.AddColumn(N47_WorkSchedule_DAL.ws_note);
            // `ws_uid` is selected again under the alias `createUser`, because the JSON `ws_uid`
            // field carries the user's name; the raw id is still needed for the ownership check.
            query.AddColumn(N47_WorkSchedule_DAL.ws_uid, "createUser");
            query.AddOrder(N47_WorkSchedule_DAL.ws_index);
            // Filters have to be in the query before PageingQuery runs it.
            BuildQuery(query);//构造查询条件
            
            // `totalCount` is the count of all matching rows, while `dt` holds only the requested
            // page; the grid needs both.
            DataTable dt = bll.PageingQuery(nowPage, pageRows, query, out totalCount);
            result.Accumulate("total", totalCount);
            JsonArray rows = new JsonArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                JsonObject obj = new JsonObject();
                obj.Accumulate("id", dr[N47_WorkSchedule_DAL.ws_id].ToString());
                // Despite the key names, `ws_pid` and `ws_uid` hold the project name and the user
                // name, not the ids.
                obj.Accumulate("ws_pid", dr[N47_Project_DAL.p_name].ToString());
                obj.Accumulate("ws_uid", dr[N47_User_DAL.u_name].ToString());
                obj.Accumulate("ws_date", dr[N47_WorkSchedule_DAL.ws_date].ToString());
                obj.Accumulate("ws_content", dr[N47_WorkSchedule_DAL.ws_content].ToString());
                obj.Accumulate("ws_note", dr[N47_WorkSchedule_DAL.ws_note].ToString());
                
                isEdit = isDelete = true;
                if (!model.u_isAdmin)
                {
                    // The id and `createUser` are compared as text after trimming the column
                    // value, so a non-admin gets true only when they match exactly.
                    isEdit = isDelete = (model.u_id.ToString() == dr["createUser"].ToString().Trim());
                }
                obj.Accumulate("isEdit", isEdit);
                obj.Accumulate("isDelete", isDelete);
                rows.Add(obj);
            }
            result.Accumulate("rows", rows);
            // Response.End stops processing, so no page markup follows the JSON.
            Response.Write(result);
            Response.End();
        }
    }

    /// <summary>
    /// Each request field that is present and not blank adds one Equals parameter, and absent or
    /// blank fields are skipped. Guid, DateTime and int fields are parsed directly and throw on bad
    /// text. The exception is `ws_uid`, which is first checked with isGuid and skipped when that
    /// returns Guid.Empty.
    /// </summary>
    public void BuildQuery(MyQuery query)
    {
        if (Request["ws_id"] != null && Request["ws_id"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_WorkSchedule_DAL.ws_id, new Guid(Request["ws_id"].ToString().Trim())), OperType.Equals);
        }
        if (Request["ws_pid"] != null && Request["ws_pid"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_WorkSchedule_DAL.ws_pid, new Guid(Request["ws_pid"].ToString().Trim())), OperType.Equals);
        }
        if (Request["ws_uid"] != null && Request["ws_uid"].ToString().Trim() != string.Empty)
        {
            Guid uid = SB_Common.PageValidate.isGuid(Request["ws_uid"].ToString());
            if (uid != Guid.Empty)
                query.AddParam(bll.GetParam(N47_WorkSchedule_DAL.ws_uid, new Guid(Request["ws_uid"].ToString().Trim())), SB_DBUtility.OperType.Equals);
        }
        if (Request["ws_date"] != null && Request["ws_date"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_WorkSchedule_DAL.ws_date, DateTime.Parse(Request["ws_date"].ToString().Trim())), OperType.Equals);
        }
        if (Request["ws_content"] != null && Request["ws_content"].ToString().Trim() != string.Empty)
        {
            // Content and note are matched with the whole trimmed value under OperType.Equals.
            query.AddParam(bll.GetParam(N47_WorkSchedule_DAL.ws_content, Request["ws_content"].ToString().Trim()), OperType.Equals);
        }
        if (Request["ws_index"] != null && Request["ws_index"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_WorkSchedule_DAL.ws_index, Convert.ToInt32(Request["ws_index"].ToString().Trim())), OperType.Equals);
        }
        if (Request["ws_note"] != null && Request["ws_note"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_WorkSchedule_DAL.ws_note, Request["ws_note"].ToString().Trim()), OperType.Equals);
        }
    }
}
