/*
 * Edits one user record in two steps. On first load, the "id" query value is kept in ViewState and
 * the record with that Guid fills the form; without an id the page writes an error and ends. On
 * submit, the same ViewState key reloads the record. The handler then checks field lengths and
 * login-name uniqueness, copies the form values onto the loaded model and calls Update. On success
 * it closes the window and reloads the opener.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Model;
using SB_BLL;
using SB_DAL;
using SB_Common;
public partial class SB_admin_N47_User_N47_User_Edit : System.Web.UI.Page
{
protected void Page_Load(object sender, EventArgs e)
{
    
N47_User_BLL.AdminNotLoginBack(); // 检测是否登陆
if(!IsPostBack)
{
if(Request["id"] != null)
{
    // ViewState keeps the key across postbacks, and btnSubmit_Click reads it from there.
    this.ViewState["key"] = Request["id"].ToString();
N47_User_BLL bll = new N47_User_BLL();
// The Guid constructor throws when the id is not in Guid format.
N47_User_Model model = bll.GetModel(new System.Guid(this.ViewState["key"].ToString()));
//姓名
txtu_name.Text=model.u_name==null?string.Empty:model.u_name.ToString();

//性别
ddlu_sex.SelectedValue=model.u_sex==null?string.Empty:model.u_sex.ToString();

//登录名
txtu_user.Text=model.u_user==null?string.Empty:model.u_user.ToString();

//是否允许登录、是否管理员
cbu_isLogin.Checked=model.u_isLogin;
cbu_isAdmin.Checked=model.u_isAdmin;

//角色
ddlu_role.SelectedValue=model.u_role.ToString();

//备注
txtu_note.Text=model.u_note==null?string.Empty:model.u_note.ToString();

// Returning here skips the invalid-parameter output below.
return;
    }
    Response.Write("无效参数！");
    Response.End();
return;
}

}


///
///  保存并关闭窗口 
protected void btnSubmit_Click(object sender, EventArgs e)
{ 
 	//姓名
	if(txtu_name.Text.Length>50)
	{
	// The length checks run before any data access, and the message shows the current length.
	MessageBox.Show(this.Page, "姓名最多只能填写50个字符！当前"+txtu_name.Text.Length+"字符");
	return;
	} 
	//登录名
	if(txtu_user.Text.Trim().Length==0 || txtu_user.Text.Length>50)
	{
	MessageBox.Show(this.Page, "登录名必须填写，最多只能填写50个字符！当前"+txtu_user.Text.Length+"字符");
	return;
	} 
	//备注
	if(txtu_note.Text.Length>500)
	{
	MessageBox.Show(this.Page, "备注最多只能填写500个字符！当前"+txtu_note.Text.Length+"字符");
	return;
	} 
N47_User_BLL bll = new N47_User_BLL();
// Reloading the stored record keeps the values of fields that are not on the form.
N47_User_Model model = bll.GetModel(new System.Guid(this.ViewState["key"].ToString()));
string u_user = SB_Common.PageValidate.InputText(txtu_user.Text,50);  //登录名
// Uniqueness is checked only when the name has changed, so saving an unchanged login name does not
// match itself.
if (model.u_user != u_user && bll.isExist(N47_User_DAL.u_user, u_user))
{
	MessageBox.Show(this.Page, "登录名已存在请重新填写！");
	return;
}
model.u_name=SB_Common.PageValidate.InputText(txtu_name.Text,50);
model.u_sex=ddlu_sex.SelectedValue;
model.u_user=u_user;
model.u_isLogin=cbu_isLogin.Checked;
model.u_isAdmin=cbu_isAdmin.Checked;
// int.Parse throws if the selected role value is not numeric.
model.u_role=int.Parse(ddlu_role.SelectedValue);
model.u_note=SB_Common.PageValidate.InputText(txtu_note.Text,500);
bool ok = bll.Update(model);
if (ok)
{
     MessageBox.ResponseScript(this, "window.close();window.opener.reload();");
}
else
{ 
  MessageBox.Show(this, "错误！保存失败"); 
}
}

}
