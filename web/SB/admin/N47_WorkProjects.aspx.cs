/*
 * Only runs AdminNotLoginBack on load; the class holds no fields or handlers beyond Page_Load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SB_Common;
using SB_BLL;

public partial class SB_admin_N47_WorkProjects : System.Web.UI.Page
{
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();
    }
}
