/*
 * Serves an AJAX grid endpoint that returns print-form records as JSON when the request carries
 * both "rows" and "page". Page_Load joins print forms to their projects, selects the grid columns,
 * orders by pf_index and lets BuildQuery add filters from optional request values. The BLL pages
 * the result and reports the total count. The same query object is then rebuilt twice to sum
 * pf_money and pf_moneyP over every filtered row, and those sums go out as a one-row footer next
 * to "total" and "rows".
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
using SB_DBUtility;
using Jayrock.Json;
using SB_DAL;
using Jayrock.Json.Conversion;

public class SB_admin_N47_PrintForm_N47_PrintForm_Dataview : System.Web.UI.Page
{
    /// <summary>
    /// One BLL instance is shared by Page_Load and BuildQuery for paging, scalar sums and building
    /// typed parameters.
    /// </summary>
    private N47_PrintForm_BLL bll = new N47_PrintForm_BLL();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check runs before any request value is read or any query is built.
        N47_User_BLL.AdminNotLoginBack();
        // 在此处放置用户代码以初始化页面
        if ((Request["rows"] != null) && (Request["page"] != null))
        {
            // int.Parse throws on missing digits or non-numeric text. For rows=20&page=3 the BLL
            // is asked for the third page of 20 rows.
            int intPageSize = int.Parse(Request["rows"].ToString());
            int intPageIndex = int.Parse(Request["page"].ToString());
            JsonObject obj = new JsonObject();
            int totalCount = 0;
            
            // The inner join from pf_pid to p_id drops print forms whose project row does not
            // exist.
            MyFrom from = new MyFrom(N47_PrintForm_DAL.TableName);
            from.FastInnerJoin(N47_PrintForm_DAL.TableName, N47_Project_DAL.TableName,
            N47_PrintForm_DAL.pf_pid, N47_Project_DAL.p_id);
            MyQuery query = new MyQuery(from);
            //添加相应的列


            query.AddColumn(N47_PrintForm_DAL.pf_id);
            // The project name comes from the joined table so the grid can show it in place of the
            // raw project id.
            query.AddColumn(N47_Project_DAL.p_name);
            query.AddColumn(N47_PrintForm_DAL.pf_number);
            query.AddColumn(N47_PrintForm_DAL.pf_name);
            query.AddColumn(N47_PrintForm_DAL.pf_size);
            query.AddColumn(N47_PrintForm_DAL.pf_amount);
            query.AddColumn(N47_PrintForm_DAL.pf_sumAmout);
            query.AddColumn(N47_PrintForm_DAL.pf_cover);
            query.AddColumn(N47_PrintForm_DAL.pf_insidePages);
            query.AddColumn(N47_PrintForm_DAL.pf_other);
            query.AddColumn(N47_PrintForm_DAL.pf_bindingStyle);
            query.AddColumn(N47_PrintForm_DAL.pf_delivery);
            query.AddColumn(N47_PrintForm_DAL.pf_deliveryMode);
            query.AddColumn(N47_PrintForm_DAL.pf_note);
            query.AddColumn(N47_PrintForm_DAL.pf_cdate);
            query.AddColumn(N47_PrintForm_DAL.pf_money);
            query.AddColumn(N47_PrintForm_DAL.pf_moneyP);
            query.AddColumn(N47_PrintForm_DAL.pf_ProcessingCompany);

            //添加排序条件
            query.AddOrder(N47_PrintForm_DAL.pf_index);

            //添加查询条件
            this.BuildQuery(query);

            // PageingQuery returns only the requested page and passes the count of all matching
            // rows through totalCount.
            DataTable dt = this.bll.PageingQuery(intPageIndex, intPageSize, query, out totalCount);
            // "total" is the count across all pages, so the client can work out the page count,
            // for example 45 rows at 20 per page gives 3 pages.
            obj.Accumulate("total", totalCount);
            JsonArray list = new JsonArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                JsonObject item = new JsonObject();
                item.Accumulate("id", dr[N47_PrintForm_DAL.pf_id].ToString());
                // The "pf_pid" key carries the project name from the join, not the id, so the
                // client column keyed pf_pid shows the name.
                item.Accumulate("pf_pid", dr[N47_Project_DAL.p_name].ToString());
                item.Accumulate("pf_number", dr[N47_PrintForm_DAL.pf_number].ToString());
                item.Accumulate("pf_name", dr[N47_PrintForm_DAL.pf_name].ToString());
                item.Accumulate("pf_size", dr[N47_PrintForm_DAL.pf_size].ToString());
                item.Accumulate("pf_amount", dr[N47_PrintForm_DAL.pf_amount].ToString());
                item.Accumulate("pf_sumAmout", dr[N47_PrintForm_DAL.pf_sumAmout].ToString());
                item.Accumulate("pf_cover", dr[N47_PrintForm_DAL.pf_cover].ToString());
                item.Accumulate("pf_insidePages", dr[N47_PrintForm_DAL.pf_insidePages].ToString());
                item.Accumulate("pf_other", dr[N47_PrintForm_DAL.pf_other].ToString());
                item.Accumulate("pf_bindingStyle", dr[N47_PrintForm_DAL.pf_bindingStyle].ToString());
                item.Accumulate("pf_delivery", dr[N47_PrintForm_DAL.pf_delivery].ToString());
                item.Accumulate("pf_deliveryMode", dr[N47_PrintForm_DAL.pf_deliveryMode].ToString());
                item.Accumulate("pf_note", dr[N47_PrintForm_DAL.pf_note].ToString());
                item.Accumulate("pf_cdate", dr[N47_PrintForm_DAL.pf_cdate].ToString());
                item.Accumulate("pf_money", dr[N47_PrintForm_DAL.pf_money].ToString());
                item.Accumulate("pf_moneyP", dr[N47_PrintForm_DAL.pf_moneyP].ToString());
                item.Accumulate("pf_ProcessingCompany", dr[N47_PrintForm_DAL.pf_ProcessingCompany].ToString());
                list.Add(item);
            }
            // A page past the end yields an empty "rows" array while "total" still holds the full
            // count.
            obj.Accumulate("rows", list);
            
            // Only columns and orders are cleared, so the filters added by BuildQuery still apply
            // and the sum covers all matching rows, not just this page. The order is dropped
            // because ORDER BY on a non-aggregated column is not valid beside sum().
            query.getColumnList().Clear();
            query.getOrderList().Clear();
            query.AddColumn("sum(pf_money)");
            // ExecuteScalar gets the raw SQL and parameters straight from the query, so no page
            // bounds apply to this sum.
            object objMoney = this.bll.ExecuteScalar(query.ToSql(), query.ToParameter().ToArray());
            query.getColumnList().Clear();
            query.getOrderList().Clear();
            query.AddColumn("sum(pf_moneyP)");
            // The pf_moneyP sum reuses the same filters after the same clear-and-add steps.
            object objMoneyP = this.bll.ExecuteScalar(query.ToSql(), query.ToParameter().ToArray());
            JsonArray footer = new JsonArray();
            JsonObject footeritem = new JsonObject();
            // {0:C} formats with the current culture's currency symbol and decimals, and the value
            // is wrapped in a red font tag that the grid renders as HTML.
            footeritem.Accumulate("pf_money", string.Format("<Font color='red'>{0}</Font>", string.Format("{0:C}", objMoney)));
            footeritem.Accumulate("pf_moneyP", string.Format("<Font color='red'>{0}</Font>", string.Format("{0:C}", objMoneyP)));
            footer.Add(footeritem);
            obj.Accumulate("footer", footer);
            // Writing the JsonObject emits its JSON text, and Response.End stops the rest of the
            // page so the response body holds only that JSON.
            Response.Write(obj);
            Response.End();
        }
    }
    /// <summary>
    /// Each request value that is present and not blank after trimming adds one filter, and the
    /// filters combine in the query. Blank or absent values add none.
    /// </summary>
    public void BuildQuery(MyQuery query)
    {
        // The Guid constructor throws on text that is not a well-formed GUID, so a malformed pf_id
        // or pf_pid fails the request.
        if (Request["pf_id"] != null && Request["pf_id"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_id, new Guid(Request["pf_id"].ToString().Trim())), OperType.Equals);
        if (Request["pf_pid"] != null && Request["pf_pid"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_pid, new Guid(Request["pf_pid"].ToString().Trim())), OperType.Equals);
        // Convert.ToInt32 throws on non-numeric text.
        if (Request["pf_index"] != null && Request["pf_index"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_index, Convert.ToInt32(Request["pf_index"].ToString().Trim())), OperType.Equals);
        // pf_number and pf_name use Contains matching, so pf_name=" abc " matches any name
        // containing "abc". The other text fields need an exact match.
        if (Request["pf_number"] != null && Request["pf_number"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_number, Request["pf_number"].ToString().Trim()), OperType.Contains);
        if (Request["pf_name"] != null && Request["pf_name"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_name, Request["pf_name"].ToString().Trim()), OperType.Contains);
        if (Request["pf_size"] != null && Request["pf_size"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_size, Request["pf_size"].ToString().Trim()), OperType.Equals);
        if (Request["pf_amount"] != null && Request["pf_amount"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_amount, Request["pf_amount"].ToString().Trim()), OperType.Equals);
        if (Request["pf_sumAmout"] != null && Request["pf_sumAmout"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_sumAmout, Request["pf_sumAmout"].ToString().Trim()), OperType.Equals);
        if (Request["pf_cover"] != null && Request["pf_cover"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_cover, Request["pf_cover"].ToString().Trim()), OperType.Equals);
        if (Request["pf_insidePages"] != null && Request["pf_insidePages"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_insidePages, Request["pf_insidePages"].ToString().Trim()), OperType.Equals);
        if (Request["pf_other"] != null && Request["pf_other"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_other, Request["pf_other"].ToString().Trim()), OperType.Equals);
        if (Request["pf_bindingStyle"] != null && Request["pf_bindingStyle"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_bindingStyle, Request["pf_bindingStyle"].ToString().Trim()), OperType.Equals);
        if (Request["pf_delivery"] != null && Request["pf_delivery"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_delivery, Request["pf_delivery"].ToString().Trim()), OperType.Equals);
        if (Request["pf_deliveryMode"] != null && Request["pf_deliveryMode"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_deliveryMode, Request["pf_deliveryMode"].ToString().Trim()), OperType.Equals);
        if (Request["pf_note"] != null && Request["pf_note"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_note, Request["pf_note"].ToString().Trim()), OperType.Equals);
        // DateTime.Parse uses the current culture and throws on bad text. The equality test
        // compares the full stored value, time included.
        if (Request["pf_cdate"] != null && Request["pf_cdate"].ToString().Trim() != String.Empty)
            query.AddParam(this.bll.GetParam(N47_PrintForm_DAL.pf_cdate, DateTime.Parse(Request["pf_cdate"].ToString().Trim())), OperType.Equals);
    }
}
