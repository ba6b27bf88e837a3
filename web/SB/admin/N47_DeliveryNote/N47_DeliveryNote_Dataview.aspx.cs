/*
 * Serves one page of delivery notes as JSON when the request carries both rows and page. It joins
 * each note to its customer and its user, selects the display columns, and lets BuildQuery add
 * filters from request fields. It then runs a paged query through the BLL. The reply holds
 * "total", the match count returned by the BLL, and "rows", one object per note on the page.
 * Requests without both fields fall through and the page renders normally.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using SB_Common;
using Jayrock.Json;
using SB_BLL;
using SB_Model;
using SB_DAL;
using SB_DBUtility;

public partial class SB_admin_N47_DeliveryNote_N47_DeliveryNote_Dataview : System.Web.UI.Page
{
    /// <summary>
    /// Shared by Page_Load and BuildQuery, which uses it to create the filter parameters for the
    /// same query.
    /// </summary>
    private N47_DeliveryNote_BLL bll = new N47_DeliveryNote_BLL();

    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();//判断是否登录
        // Only a data request with both paging fields returns JSON; otherwise the page markup
        // renders.
        if (Request["rows"] != null && Request["page"] != null)
        {
            // A non-numeric rows or page value makes int.Parse throw before any query runs.
            int pageRows = int.Parse(Request["rows"].ToString());//每页显示行数
            int nowPage = int.Parse(Request["page"].ToString());//当前页面
            JsonObject json = new JsonObject();
            int rowCount = 0;
            MyFrom from = new MyFrom(N47_DeliveryNote_DAL.TableName);
            // Each note is linked to its customer by dn_customer = c_id and to its user by dn_uid
            // = u_id, so c_name and u_name can be selected beside the note's own columns.
            from.FastInnerJoin(N47_DeliveryNote_DAL.TableName, N47_Customer_DAL.TableName, N47_DeliveryNote_DAL.dn_customer, N47_Customer_DAL.c_id);
            from.FastInnerJoin(N47_DeliveryNote_DAL.TableName, N47_User_DAL.TableName, N47_DeliveryNote_DAL.dn_uid, N47_User_DAL.u_id);
            MyQuery query = new MyQuery(from);
            query.AddColumn(N47_DeliveryNote_DAL.dn_id);
            query.AddColumn(N47_DeliveryNote_DAL.dn_number);
            query.AddColumn(N47_Customer_DAL.c_name);
            query.AddColumn(N47_DeliveryNote_DAL.dn_address);
            query.AddColumn(N47_DeliveryNote_DAL.dn_delivery);
            query.AddColumn(N47_DeliveryNote_DAL.dn_date);
            query.AddColumn(N47_User_DAL.u_name);
            query.AddColumn(N47_DeliveryNote_DAL.dn_note);
            // Rows are ordered by dn_index, although that column is not among the selected ones.
            query.AddOrder(N47_DeliveryNote_DAL.dn_index);

            // Filters must be in place before PageingQuery runs, since it receives this query
            // along with rowCount as an out value.
            BuildQuery(query);
            DataTable dt = bll.PageingQuery(nowPage, pageRows, query, out rowCount);
            // total is the out value filled by PageingQuery, reported beside the rows of the
            // current page.
            json.Accumulate("total", rowCount);
            JsonArray ja = new JsonArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dataRow = dt.Rows[i];
                JsonObject item = new JsonObject();
                // The id key carries the note's dn_id as a string.
                item.Accumulate("id", dataRow[N47_DeliveryNote_DAL.dn_id].ToString());
                item.Accumulate("dn_number", dataRow[N47_DeliveryNote_DAL.dn_number].ToString());
                // The dn_customer key carries the customer name rather than the GUID, and dn_uid
                // below carries the user name, so clients see readable values under the note's
                // field names.
                item.Accumulate("dn_customer", dataRow[N47_Customer_DAL.c_name].ToString());
                item.Accumulate("dn_address", dataRow[N47_DeliveryNote_DAL.dn_address].ToString());
                item.Accumulate("dn_delivery", dataRow[N47_DeliveryNote_DAL.dn_delivery].ToString());
                item.Accumulate("dn_date", dataRow[N47_DeliveryNote_DAL.dn_date].ToString());
                item.Accumulate("dn_uid", dataRow[N47_User_DAL.u_name].ToString());
                item.Accumulate("dn_note", dataRow[N47_DeliveryNote_DAL.dn_note].ToString());

                ja.Add(item);
            }
            json.Accumulate("rows", ja);
            Response.Write(json);
            // Response.End stops the request so no page markup follows the JSON.
            Response.End();
        }
    }

    /// <summary>
    /// Adds one filter parameter per request field that is present and not blank after trimming, so
    /// dn_number set to "   " is skipped. GUID, integer and date fields are parsed first, so a
    /// malformed value throws FormatException and the request fails.
    /// </summary>
    public void BuildQuery(MyQuery query)
    {
        if (Request["dn_id"] != null && Request["dn_id"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_id, new Guid(Request["dn_id"].ToString().Trim())));
        if (Request["dn_number"] != null && Request["dn_number"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_number, Request["dn_number"].ToString().Trim()));
        if (Request["dn_index"] != null && Request["dn_index"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_index, Convert.ToInt32(Request["dn_index"].ToString().Trim())));
        if (Request["dn_customer"] != null && Request["dn_customer"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_customer, new Guid(Request["dn_customer"].ToString().Trim())));
        if (Request["dn_address"] != null && Request["dn_address"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_address, Request["dn_address"].ToString().Trim()));
        if (Request["dn_delivery"] != null && Request["dn_delivery"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_delivery, Request["dn_delivery"].ToString().Trim()));
        if (Request["dn_date"] != null && Request["dn_date"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_date, DateTime.Parse(Request["dn_date"].ToString().Trim())));
        if (Request["dn_uid"] != null && Request["dn_uid"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_uid, new Guid(Request["dn_uid"].ToString().Trim())));
        if (Request["dn_note"] != null && Request["dn_note"].ToString().Trim() != string.Empty)
           query.AddParam(bll.GetParam(N47_DeliveryNote_DAL.dn_note, Request["dn_note"].ToString().Trim()));

        // pid filters by detail line rather than by a note column: the EXISTS clause keeps only
        // notes with at least one N47_DeliveryNoteDetails row whose dnd_dnid is the note's dn_id
        // and whose dnd_pid equals the given value.
        if(Request["pid"]!=null&& Request["pid"].ToString().Trim()!=string.Empty)
        {
            N47_DeliveryNoteDetails_BLL deliveryNoteDetails_bll = new N47_DeliveryNoteDetails_BLL();
            Guid pid = new Guid(Request["pid"].ToString());
            // The parameter comes from the details BLL because dnd_pid belongs to that table; the
            // clause text refers to it as @dnd_pid.
            SqlParameter pParameter= deliveryNoteDetails_bll.GetParam(N47_DeliveryNoteDetails_DAL.dnd_pid,pid);
            query.AddParam("exists(select * from N47_DeliveryNoteDetails where dnd_dnid= dn_id and  dnd_pid=@dnd_pid)",pParameter);
        }
    }
}
