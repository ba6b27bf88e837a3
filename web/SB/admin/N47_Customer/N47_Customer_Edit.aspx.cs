/*
 * Edits one existing customer in a form window. The first load needs id, keeps it in
 * ViewState["key"] and fills the text boxes from the loaded model. btnSubmit_Click later uses that
 * key to load the same record again, check lengths, copy the form values over it and save through
 * N47_Customer_BLL.Update. Users who are not admins but have the SYS role are stopped before any
 * of this.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Model;
using SB_BLL;
using System.Net.Cache;
using SB_Common;
public partial class SB_admin_N47_Customer_N47_Customer_Edit : System.Web.UI.Page
{
protected void Page_Load(object sender, EventArgs e)
{
    
N47_User_BLL.AdminNotLoginBack(); // 检测是否登陆
// The current user's id comes from N47_User_BLL.getUser and must parse as a Guid, or new Guid
// throws.
N47_User_Model user = new N47_User_BLL().GetModel(new System.Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
if (!user.u_isAdmin && user.u_role == (int)N47_User_Role.SYS)
{
    Response.Write("你无权访问该页面！");
    Response.End();
}
if(!IsPostBack)
{
if(Request["id"] != null)
{
    // btnSubmit_Click reads the key from ViewState, not from the request, so this must run on the
    // first load; a malformed id makes new Guid throw below.
    this.ViewState["key"] = Request["id"].ToString();
N47_Customer_BLL bll = new N47_Customer_BLL();
N47_Customer_Model model = bll.GetModel(new System.Guid(this.ViewState["key"].ToString()));
//客户名称
txtc_name.Text=model.c_name==null?string.Empty:model.c_name.ToString();

//联系人
txtc_linkman.Text=model.c_linkman==null?string.Empty:model.c_linkman.ToString();

//电话号码
txtc_tel.Text=model.c_tel==null?string.Empty:model.c_tel.ToString();

//QQ
txtc_qq.Text=model.c_qq==null?string.Empty:model.c_qq.ToString();

//联系方式
txtc_contact.Text=model.c_contact==null?string.Empty:model.c_contact.ToString();

//备注
txtc_note.Text=model.c_note==null?string.Empty:model.c_note.ToString();

//客户地址
txtc_address.Text=model.c_address==null?string.Empty:model.c_address.ToString();

// return skips the invalid-parameter reply below, which is reached only when id is missing.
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
 	//客户名称
	if(txtc_name.Text.Length>50)
	{
	// The six 50-character checks run in order, and the first failure shows a message and stops,
	// so a 51-character name is rejected before the other fields are checked. The address has no
	// check here and is only passed to InputText with 100.
	MessageBox.Show(this.Page, "客户名称最多只能填写50个字符！当前"+txtc_name.Text.Length+"字符");
	return;
	} 
	//联系人
	if(txtc_linkman.Text.Length>50)
	{
	MessageBox.Show(this.Page, "联系人最多只能填写50个字符！当前"+txtc_linkman.Text.Length+"字符");
	return;
	} 
	//电话号码
	if(txtc_tel.Text.Length>50)
	{
	MessageBox.Show(this.Page, "电话号码最多只能填写50个字符！当前"+txtc_tel.Text.Length+"字符");
	return;
	} 
	//QQ
	if(txtc_qq.Text.Length>50)
	{
	MessageBox.Show(this.Page, "QQ最多只能填写50个字符！当前"+txtc_qq.Text.Length+"字符");
	return;
	} 
	//其他联系方式
	if(txtc_contact.Text.Length>50)
	{
	MessageBox.Show(this.Page, "其他联系方式最多只能填写50个字符！当前"+txtc_contact.Text.Length+"字符");
	return;
	} 

	//备注
	if(txtc_note.Text.Length>50)
	{
	MessageBox.Show(this.Page, "备注最多只能填写50个字符！当前"+txtc_note.Text.Length+"字符");
	return;
	} 

string c_name = SB_Common.PageValidate.InputText(txtc_name.Text,50);  //客户名称
string c_linkman = SB_Common.PageValidate.InputText(txtc_linkman.Text,50);  //联系人
string c_tel = SB_Common.PageValidate.InputText(txtc_tel.Text,50);  //电话号码
string c_qq = SB_Common.PageValidate.InputText(txtc_qq.Text,50);  //QQ
string c_contact = SB_Common.PageValidate.InputText(txtc_contact.Text,50);  //联系方式
string c_note = SB_Common.PageValidate.InputText(txtc_note.Text,50);  //备注
string c_address = SB_Common.PageValidate.InputText(txtc_address.Text,100);  //地址
N47_Customer_BLL bll = new N47_Customer_BLL();
// The record is loaded again by the ViewState key, so stored fields the form does not show, such
// as c_index, are left as loaded; c_udate becomes the current time.
N47_Customer_Model model = bll.GetModel(new System.Guid(this.ViewState["key"].ToString()));
model.c_name=c_name;
model.c_linkman=c_linkman;
model.c_tel=c_tel;
model.c_qq=c_qq;
model.c_address = c_address;
model.c_contact=c_contact;
model.c_note=c_note;
model.c_udate = DateTime.Now;
bool ok = bll.Update(model);
if (ok)
{
     // On success the script closes this window and reloads the opener; on failure the window
     // stays open with the entered values.
     MessageBox.ResponseScript(this, "window.close();window.opener.reload();");
}
else
{ 
  MessageBox.Show(this, "错误！保存失败"); 
}
}

}
