/*
 * Runs AdminNotLoginBack, loads the current user's record, keeps the pid query value HTML-encoded
 * and shows litDelete only for admins.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Common;
using SB_BLL;
using SB_Model;
public partial class SB_admin_N47_WorkSchedule : System.Web.UI.Page
{
    public string pid = string.Empty;
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        N47_User_BLL bll = new N47_User_BLL();
        N47_User_Model model = bll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        // pid is read only on the first request; on postbacks the field is left empty.
        if (!IsPostBack && this.Request["pid"] != null)
        {
            this.pid = HttpUtility.HtmlEncode(this.Request["pid"].ToString());
        }
        // For non-admins litDelete keeps whatever visibility the markup gives it.
        if (model.u_isAdmin)
        {
            this.litDelete.Visible = true;
        }
    }
}
