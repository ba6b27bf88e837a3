/*
 * Shows, for the month typed in txtDate, only the projects that have been arranged and completed.
 * bindData fetches the month's projects, drops every other row from the table and binds what is
 * left to rptProject. It runs on the first load and again on each submit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using SB_DBUtility;
using SB_Common;
using SB_BLL;
using Jayrock.Json;
/// <summary>
/// 功能描述：本月项目金额统计报表
/// </summary>
public partial class SB_admin_N47_Project_N47_ProjectAmountStatistics : System.Web.UI.Page
{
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
        // The range covers the whole month, from the first day at midnight to the last day at
        // 23:59:59, so a 30-day month ends on day 30.
        DateTime startTime = DateTime.Parse(string.Format("{0}-01", date.ToString("yyyy-MM")));
        DateTime endTime = DateTime.Parse(string.Format("{0}-{1} 23:59:59", date.ToString("yyyy-MM"), DateTime.DaysInMonth(date.Year, date.Month)));
        N47_Project_BLL projectBLL = new N47_Project_BLL();
        DataTable dt = projectBLL.GetDateProject(startTime, endTime);
        List<DataRow> list = new List<DataRow>();
        Guid pid;
        // Rows to drop are only collected here and are removed afterwards, because removing from
        // dt.Rows while enumerating it would throw.
        foreach (DataRow dr in dt.Rows)
        {
            pid = new Guid(dr["p_id"].ToString());
            // A row is kept only when the project is arranged and complete; unarranged projects
            // and arranged but unfinished ones are both dropped.
            if (projectBLL.IsArrangement(pid))
            {
                if (!projectBLL.IsComplete(pid))
                {
                    list.Add(dr);
                }
            }
            else {

                list.Add(dr);
            }
        }
        foreach (DataRow dr in list)
        {
            dt.Rows.Remove(dr);
        }
        rptProject.DataSource = dt;
        rptProject.DataBind();

        // The month label is looked up in the repeater's first control, so it can only be filled
        // after DataBind has created that control.
        Literal litDate = (Literal)rptProject.Controls[0].FindControl("litDate");
        litDate.Text = date.ToString("yyyy年MM月");
    }
}
