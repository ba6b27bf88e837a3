/*
 * Runs AdminNotLoginBack, then loads the current user's record and narrows the string flags for a
 * non-admin SYS user: edit off, width 45.
 */
using System;

using SB_BLL;
using SB_Model;
using SB_Common;

public partial class SB_admin_N47_Customer : System.Web.UI.Page
{
    public string isEdit = "true";
    public string isDelete = "true";
    public string operWidth = "80";
    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();

        N47_User_BLL bll = new N47_User_BLL();
        N47_User_Model model = bll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
        
        // Everyone else keeps edit on at width 80; isDelete is not changed here.
        if (!model.u_isAdmin && model.u_role == (int)N47_User_Role.SYS)
        {
            isEdit = "false";
            operWidth = "45";
        }
    }
}
