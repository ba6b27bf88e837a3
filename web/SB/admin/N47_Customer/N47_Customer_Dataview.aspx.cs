/*
 * Serves one page of customer records as JSON. Page_Load runs only when both rows and page are
 * present. It builds a MyQuery with the listed columns ordered by c_index, and BuildQuery adds a
 * filter for each non-blank request field. N47_Customer_BLL.PageingQuery then returns the page
 * rows and fills total. The response is an object with total and rows, and Response.End keeps the
 * page markup out of it. Without both parameters nothing is written and the page renders normally.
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
using System.Net.Cache;
using Jayrock.Json;
public partial class SB_admin_N47_Customer_N47_Customer_Dataview : System.Web.UI.Page
{
    private N47_Customer_BLL bll = new N47_Customer_BLL();

    protected void Page_Load(object sender, EventArgs e)
    {

        N47_User_BLL.AdminNotLoginBack(); // 检测是否登陆
        // Both parameters must be present, and int.Parse throws FormatException on a non-numeric
        // value such as rows=ten, so that request fails instead of falling back to a default.
        if (Request["rows"] != null && Request["page"] != null)
        {
            int row = int.Parse(Request["rows"].ToString());
            int page = int.Parse(Request["page"].ToString());
            JsonObject jo = new JsonObject();
            int total = 0;
            MyQuery query = new MyQuery(new MyFrom(N47_Customer_DAL.TableName));
            query.AddColumn(N47_Customer_DAL.c_id);
            query.AddColumn(N47_Customer_DAL.c_name);
            query.AddColumn(N47_Customer_DAL.c_linkman);
            query.AddColumn(N47_Customer_DAL.c_tel);
            query.AddColumn(N47_Customer_DAL.c_qq);
            query.AddColumn(N47_Customer_DAL.c_address);
            query.AddColumn(N47_Customer_DAL.c_contact);
            query.AddColumn(N47_Customer_DAL.c_note);
            query.AddColumn(N47_Customer_DAL.c_udate);
            query.AddOrder(N47_Customer_DAL.c_index);
            // Filters are added after the columns and order are set; with
            // ?rows=10&page=2&c_name=abc the call below asks for page 2 with 10 rows among
            // customers whose name contains abc.
            BuildQuery(query);
            DataTable dt = bll.PageingQuery(page, row, query, out total);
            // total is the value PageingQuery hands back through its out parameter; it is stored
            // in the same object as rows.
            jo.Accumulate("total", total);
            JsonArray ja = new JsonArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                JsonObject item = new JsonObject();
                item.Accumulate("id", dr[N47_Customer_DAL.c_id].ToString());
                item.Accumulate("c_name", dr[N47_Customer_DAL.c_name].ToString());
                item.Accumulate("c_linkman", dr[N47_Customer_DAL.c_linkman].ToString());
                item.Accumulate("c_tel", dr[N47_Customer_DAL.c_tel].ToString());
                item.Accumulate("c_qq", dr[N47_Customer_DAL.c_qq].ToString());
                item.Accumulate("c_address", dr[N47_Customer_DAL.c_address].ToString());
                item.Accumulate("c_contact", dr[N47_Customer_DAL.c_contact].ToString());
                item.Accumulate("c_note", dr[N47_Customer_DAL.c_note].ToString());
                item.Accumulate("c_udate", dr[N47_Customer_DAL.c_udate].ToString());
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
        // Each request field is trimmed and skipped when missing or blank, and a present value
        // becomes a parameter through bll.GetParam. c_name and c_linkman match with Contains;
        // every other filter matches with Equals.
        if (Request["c_id"] != null && Request["c_id"].ToString().Trim() != string.Empty)
        {
            // c_id must be Guid text, and new Guid throws FormatException on anything else, e.g.
            // c_id=123.
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_id, new System.Guid(Request["c_id"].ToString().Trim())), OperType.Equals);
        }
        if (Request["c_name"] != null && Request["c_name"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_name, Request["c_name"].ToString().Trim()), OperType.Contains);
        }
        if (Request["c_linkman"] != null && Request["c_linkman"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_linkman, Request["c_linkman"].ToString().Trim()), OperType.Contains);
        }
        if (Request["c_tel"] != null && Request["c_tel"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_tel, Request["c_tel"].ToString().Trim()), OperType.Equals);
        }
        if (Request["c_qq"] != null && Request["c_qq"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_qq, Request["c_qq"].ToString().Trim()), OperType.Equals);
        }
        if (Request["c_contact"] != null && Request["c_contact"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_contact, Request["c_contact"].ToString().Trim()), OperType.Equals);
        }
        if (Request["c_note"] != null && Request["c_note"].ToString().Trim() != string.Empty)
        {
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_note, Request["c_note"].ToString().Trim()), OperType.Equals);
        }
        //客户更新时间
        if (Request["c_udate"] != null && Request["c_udate"].ToString().Trim() != string.Empty)
        {
            // c_udate is passed on as the trimmed string and is not converted to a date here.
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_udate, Request["c_udate"].ToString().Trim()), OperType.Equals);
        }
        if (Request["c_index"] != null && Request["c_index"].ToString().Trim() != string.Empty)
        {
            // c_index is the only filter converted to a number; Convert.ToInt32 throws on text
            // such as 1.5 or abc.
            query.AddParam(bll.GetParam(N47_Customer_DAL.c_index, Convert.ToInt32(Request["c_index"].ToString().Trim())), OperType.Equals);
        }
    }
} 
