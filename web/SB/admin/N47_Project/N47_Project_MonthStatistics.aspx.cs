/*
 * Lists the projects of the month typed in txtDate, each with a status of not arranged, in
 * progress or complete. bindData adds three status columns to the project table, sets one flag per
 * row and binds the table to rptProject. rptProject_ItemDataBound then fills in each row's
 * order-taker name and planner names through the two BLL fields. Binding runs on the first load
 * and again on each submit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

using SB_Common;
using SB_BLL;
using SB_DAL;
using SB_Model;
/// <summary>
/// 功能描述：查询本月项目数量统计报表
/// </summary>
public partial class SB_admin_N47_Project_N47_Project_MonthStatistics : System.Web.UI.Page
{
    /// <summary>
    /// Each page instance creates its own BLL objects, which every ItemDataBound call of that
    /// request then shares.
    /// </summary>
    N47_User_BLL userBLL = new N47_User_BLL();
    N47_Planner_BLL plannerBLL = new N47_Planner_BLL();
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        if (!IsPostBack)
        {
            txtDate.Text = DateTime.Now.ToString("yyyy-MM");
            bindData();
        }
    }

    protected void btnSumbit_Click(object sender, EventArgs e)
    {
        bindData();
    }

    private void bindData()
    {
        DateTime date = DateTime.MinValue;
        if (!DateTime.TryParse(txtDate.Text, out date))
        {
            MessageBox.Show(this, "无效的日期格式！");
            return;
        }
        DateTime startTime = DateTime.Parse(string.Format("{0}-01", date.ToString("yyyy-MM")));
        DateTime endTime = DateTime.Parse(string.Format("{0}-{1} 23:59:59", date.ToString("yyyy-MM"), DateTime.DaysInMonth(date.Year, date.Month)));
        N47_Project_BLL projectBLL = new N47_Project_BLL();
        DataTable dt = projectBLL.GetDateProject(startTime, endTime);
        // The columns are created without a type, so they hold strings, and the booleans set below
        // are stored as their text.
        DataColumn notPlan = new DataColumn("p_notPlan");
        DataColumn march = new DataColumn("p_march");
        DataColumn complete = new DataColumn("p_complete");
        dt.Columns.Add(notPlan);
        dt.Columns.Add(march);
        dt.Columns.Add(complete);
        bool isArrangement = false;
        bool p_march = false;
        bool p_complete = false;
        Guid pid;
        foreach (DataRow dr in dt.Rows)
        {
            pid = new Guid(dr["p_id"].ToString());
            isArrangement = projectBLL.IsArrangement(pid);
            p_march = false;
            p_complete = false;
            // Only an arranged project can be complete, and an arranged one that is not complete
            // counts as in progress, so exactly one of the three flags ends up true for each row.
            if (isArrangement)
            {
                p_complete = projectBLL.IsComplete(pid);
                if (!p_complete)
                {
                    p_march = true;
                }
            }
            dr["p_notPlan"] = !isArrangement;
            dr["p_march"] = p_march;
            dr["p_complete"] = p_complete;
        }
        rptProject.DataSource = dt;
        rptProject.DataBind();

        Literal litDate = (Literal)rptProject.Controls[0].FindControl("litDate");
        litDate.Text = date.ToString("yyyy年MM月");
    }

    protected void rptProject_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header and footer items carry no data row, so only item and alternating item rows are
        // filled.
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView dr = (DataRowView)e.Item.DataItem;
            string u_id = dr[N47_Project_DAL.p_orderTakers].ToString();
            // When no order taker is stored, the lookup is skipped and the literal is left as the
            // template sets it.
            if (u_id != string.Empty)
            {
                N47_User_Model user = userBLL.GetModel(new Guid(dr[N47_Project_DAL.p_orderTakers].ToString()));
                Literal litp_orderTakers = (Literal)e.Item.FindControl("litp_orderTakers");
                litp_orderTakers.Text = user.u_name;
            }
            DataTable dt = plannerBLL.GetProjectAllEmployee((Guid)dr[N47_Project_DAL.p_id]);
            if (dt != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (DataRow item in dt.Rows)
                {
                    // Each name is followed by a space, so the joined list ends with a trailing
                    // space.
                    sb.Append(string.Format("{0} ", item[N47_User_DAL.u_name].ToString()));
                }
                Literal litp_planner = (Literal)e.Item.FindControl("litp_planner");
                litp_planner.Text = sb.ToString();
            }

        }
    }
}
