/*
 * Calls N47_User_BLL.AdminExit when the page loads; the page does nothing else of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB_BLL;
using SB_Common;

public partial class SB_admin_index_Exit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminExit();
    }
}
