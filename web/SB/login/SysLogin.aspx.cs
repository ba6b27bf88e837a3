/*
 * Logs a user into the admin area. Login returns a model, or null for bad credentials; accounts
 * with u_isLogin false are refused. Otherwise the user id goes into an encrypted cookie named by
 * N47_User_BLL.Admin, and the browser is redirected to the admin index.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SB_Model;
using SB_BLL;
using SB_Common;

/// <summary>
/// 功能描述：系统登录
/// </summary>
public partial class SB_login_SysLogin : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        N47_User_BLL bll = new N47_User_BLL();
        // The user name is trimmed, but the password is passed unchanged.
        N47_User_Model model = bll.Login(txtUser.Text.Trim(), txtPass.Text);
        if (model == null)
        {
            MessageBox.Show(this, "用户名或密码错误！");
            return;
        }
        if (!model.u_isLogin)
        {
            MessageBox.Show(this, "该账户不允许登录后台！");
            return;
        }
        CookieEncrypt.SetEncryptedCookieValue(N47_User_BLL.Admin, model.u_id.ToString());
        Response.Redirect("~/SB/admin/index/index.aspx");
    }
}
