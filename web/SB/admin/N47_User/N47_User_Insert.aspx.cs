/*
 * Handles the add-user form. Both buttons call Save, which checks field lengths and login-name
 * uniqueness, builds a model with a new Guid and the current time, and stores it. The button then
 * refreshes the opener list, or also closes the window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Model;
using SB_BLL;
using SB_DAL;
using SB_Common;
public partial class SB_admin_N47_User_N47_User_Insert : System.Web.UI.Page
{
protected void Page_Load(object sender, EventArgs e)
{
   
N47_User_BLL.AdminNotLoginBack(); // 检测是否登陆
} 

///
/// 保存
protected void btnSubmit_Click(object sender, EventArgs e)
{
int result= Save();
// Save returns 1 on success and 2 when Add fails. It returns 3 when a check failed and already
// showed its own message, so 3 needs no action here.
if (result==1)
{
     MessageBox.ResponseScript(this, "window.opener.reload('last');");
}
else if(result==2)
{ 
  MessageBox.Show(this, "错误！保存失败");
}
}

///
///  保存并关闭窗口 
protected void btnClose_Click(object sender, EventArgs e)
{
int result= Save();

if (result==1)
{
    MessageBox.ResponseScript(this, "window.close();window.opener.reload('last');");
}
else if(result==2)
{ 
  MessageBox.Show(this, "错误！保存失败"); 
}
}

 
/// 
/// 保存方法
/// 
 private int Save()
 {
 	//姓名
	if(txtu_name.Text.Length>50)
	{
	MessageBox.Show(this.Page, "姓名最多只能填写50个字符！当前"+txtu_name.Text.Length+"字符");
	return 3;
	} 
	//登录名
	if(txtu_user.Text.Trim().Length==0 || txtu_user.Text.Length>50)
	{
	MessageBox.Show(this.Page, "登录名必须填写，最多只能填写50个字符！当前"+txtu_user.Text.Length+"字符");
	return 3;
	} 
	//密码
	if(txtu_pass.Text.Length>50)
	{
	MessageBox.Show(this.Page, "密码最多只能填写50个字符！当前"+txtu_pass.Text.Length+"字符");
	return 3;
	} 
	//备注
	if(txtu_note.Text.Length>500)
	{
	MessageBox.Show(this.Page, "备注最多只能填写500个字符！当前"+txtu_note.Text.Length+"字符");
	return 3;
	} 
N47_User_BLL bll = new N47_User_BLL();
string u_user = SB_Common.PageValidate.InputText(txtu_user.Text,50);  //登录名
// The uniqueness check uses the same processed value that is stored, so the checked name and the
// saved name match.
if (bll.isExist(N47_User_DAL.u_user, u_user))
{
	MessageBox.Show(this.Page, "登录名已存在请重新填写！");
	return 3;
}
N47_User_Model model=new N47_User_Model();
model.u_id=Guid.NewGuid();
model.u_name=SB_Common.PageValidate.InputText(txtu_name.Text,50);  //姓名
model.u_sex=ddlu_sex.SelectedValue;  //性别
model.u_user=u_user;
model.u_pass=txtu_pass.Text;  //密码，Add时加密
model.u_isLogin=cbu_isLogin.Checked;  //是否允许登录
model.u_isAdmin=cbu_isAdmin.Checked;  //是否管理员
model.u_role=int.Parse(ddlu_role.SelectedValue);  //角色
model.u_note=SB_Common.PageValidate.InputText(txtu_note.Text,500);  //备注
model.u_cdate=DateTime.Now;
bool ok = bll.Add(model);
if (!ok)
{
  return 2;
}
return 1;
 }
}
