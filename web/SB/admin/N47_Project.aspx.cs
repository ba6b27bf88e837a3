/*
 * Decides from the current user's record what the project page offers: admins may add and delete,
 * non-admin SYS users may only add, and any other role loses the query panel, controls m5 to m7
 * and price display. The pid query value is trimmed and HTML-encoded.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Common;
using SB_BLL;
using SB_Model;
public partial class SB_admin_N47_Project : System.Web.UI.Page
{
    public string isadd="false";
    public string isdelete = "false";
    public string pid = string.Empty;
    public bool isShowPrice = true; //是否显示价格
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
        
        if (model.u_isAdmin)
        {
            this.isadd = "true";
            this.isdelete = "true";
        }
        else
        {
            if (model.u_role == (int)N47_User_Role.SYS)
            {
                this.isadd = "true";
            }
        }
        // This matches a non-admin outside SYS, who also keeps isadd and isdelete at "false".
        if (!model.u_isAdmin && model.u_role != (int)N47_User_Role.SYS)
        {
            UserQueryPanel.Visible = false;
            m6.Visible = false;
            m7.Visible = false;
            m5.Visible = false;
            this.isShowPrice = false;
        }
        // Unlike the other pages, pid is trimmed before encoding, and an empty value is not
        // skipped.
        if (this.Request["pid"] != null)
        {
            pid = HttpUtility.HtmlEncode(this.Request["pid"].ToString().Trim());
        }
    }
}
