/*
 * Page for choosing a single project; its load handler only calls N47_User_BLL.AdminNotLoginBack,
 * the same call the project list page makes first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SB_DBUtility;
using SB_Common;
using SB_BLL;

/// <summary>
/// 功能描述：项目单选
/// </summary>
public partial class SB_admin_N47_Project_N47_Project_Select_Single : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
    }
}
