/*
 * Runs AdminNotLoginBack and copies the pid query value, HTML-encoded but not trimmed, into a
 * public field.
 */
using System;

using SB_BLL;
using SB_Model;
using SB_Common;

public partial class SB_admin_N47_Project_WordEmployee : System.Web.UI.Page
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

        // Only null is checked; an empty pid encodes to an empty string, matching the default.
        if (this.Request["pid"] != null)
        {
            this.pid = System.Web.HttpUtility.HtmlEncode(this.Request["pid"].ToString());
        }
    }
}
