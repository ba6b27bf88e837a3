/*
 * Runs AdminNotLoginBack, then copies the pid query value, HTML-encoded, into a public field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class SB_admin_N47_DeliveryNote : System.Web.UI.Page
{
    public string pid = string.Empty;
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();

        // A missing or empty pid leaves the field as an empty string rather than null.
        if (this.Request["pid"] != null && this.Request["pid"].ToString() != string.Empty)
        {
            this.pid = HttpUtility.HtmlEncode(this.Request["pid"].ToString());
        }
    }
}
