/*
 * Shows per-employee work statistics for one month: the first load fills the month box with the
 * current year and month, and the submit button turns the chosen month into a first-to-last-day
 * range passed to EmployeeWorkStatistics, binding the result to rptProject.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using SB_Common;
using SB_BLL;
using SB_Model;
public partial class SB_admin_N47_UserTaskCompleteStatistics : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (!IsPostBack)
        {
            this.txtDate.Text = DateTime.Now.ToString("yyyy-MM");
        }
    }

    protected void btnSumbit_Click(object sender, EventArgs e)
    {
        Guid uid = SB_Common.PageValidate.isGuid(txtUser.Text);
        DateTime dt = DateTime.MinValue;
        // The date is checked before the user, so a bad date is reported even when no employee is
        // chosen.
        if (!DateTime.TryParse(this.txtDate.Text, out dt))
        {
            MessageBox.Show(this, "无效的日期格式！");
            return;
        }
        if (uid == Guid.Empty)
        {
            StaticOper.MessagePop(this.Page, "请选择员工！");
            return;
        }
        N47_Project_BLL bll = new N47_Project_BLL();
        DateTime d1 = DateTime.Parse(string.Format("{0}-01", dt.ToString("yyyy-MM")));
        // DaysInMonth gives the last day, e.g. February of a leap year yields day 29 and April
        // yields 30; both bounds fall at midnight.
        DateTime d2 = DateTime.Parse(string.Format("{0}-{1}", dt.ToString("yyyy-MM"), DateTime.DaysInMonth(dt.Year, dt.Month)));
        DataTable dt1= bll.EmployeeWorkStatistics(uid, d1, d2);
        this.rptProject.DataSource = dt1;
        this.rptProject.DataBind();
    }
}
