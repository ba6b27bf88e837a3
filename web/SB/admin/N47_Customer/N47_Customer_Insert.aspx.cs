/*
 * Creates a customer from a form window. Both buttons call Save, which checks lengths, builds a
 * new model with a fresh Guid and the current time, and adds it through N47_Customer_BLL.Add.
 * btnSubmit_Click keeps the window open after success, btnClose_Click closes it, and both reload
 * the opener with 'last'.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Model;
using SB_BLL;
using System.Net.Cache;
using SB_Common;
public partial class SB_admin_N47_Customer_N47_Customer_Insert : System.Web.UI.Page
{
protected void Page_Load(object sender, EventArgs e)
{
   
N47_User_BLL.AdminNotLoginBack(); // 检测是否登陆
} 

///
/// 保存
protected void btnSubmit_Click(object sender, EventArgs e)
{
// Save returns 1 when the record was added, 2 when Add failed and 3 when a length check failed; 3
// needs nothing more here because Save has already shown its message.
int result= Save();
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
 	//客户名称
	if(txtc_name.Text.Length>50)
	{
	MessageBox.Show(this.Page, "客户名称最多只能填写50个字符！当前"+txtc_name.Text.Length+"字符");
	// Returning 3 stops at the first field that is too long, e.g. a 60-character name, before any
	// model is built or saved.
	return 3;
	} 
	//联系人
	if(txtc_linkman.Text.Length>50)
	{
	MessageBox.Show(this.Page, "联系人最多只能填写50个字符！当前"+txtc_linkman.Text.Length+"字符");
	return 3;
	} 
	//电话号码
	if(txtc_tel.Text.Length>50)
	{
	MessageBox.Show(this.Page, "电话号码最多只能填写50个字符！当前"+txtc_tel.Text.Length+"字符");
	return 3;
	} 
	//QQ
	if(txtc_qq.Text.Length>50)
	{
	MessageBox.Show(this.Page, "QQ最多只能填写50个字符！当前"+txtc_qq.Text.Length+"字符");
	return 3;
	} 
	//其他联系方式
	if(txtc_contact.Text.Length>50)
	{
	MessageBox.Show(this.Page, "其他联系方式最多只能填写50个字符！当前"+txtc_contact.Text.Length+"字符");
	return 3;
	} 

	//备注
	if(txtc_note.Text.Length>50)
	{
	MessageBox.Show(this.Page, "备注最多只能填写50个字符！当前"+txtc_note.Text.Length+"字符");
	return 3;
	} 

string c_name = SB_Common.PageValidate.InputText(txtc_name.Text,50);  //客户名称
string c_linkman = SB_Common.PageValidate.InputText(txtc_linkman.Text,50);  //联系人
string c_tel = SB_Common.PageValidate.InputText(txtc_tel.Text,50);  //电话号码
string c_qq = SB_Common.PageValidate.InputText(txtc_qq.Text,50);  //QQ
string c_contact = SB_Common.PageValidate.InputText(txtc_contact.Text,50);  //联系方式
string c_note = SB_Common.PageValidate.InputText(txtc_note.Text,50);  //备注
string c_address = SB_Common.PageValidate.InputText(txtc_address.Text,100);  //地址
N47_Customer_Model model=new N47_Customer_Model();
N47_Customer_BLL bll = new N47_Customer_BLL();
// The key is generated on every call, so each Save inserts a new record, and pressing Submit twice
// adds two customers.
model.c_id=Guid.NewGuid();
model.c_name=c_name;
model.c_linkman=c_linkman;
model.c_tel=c_tel;
model.c_qq=c_qq;
model.c_address=c_address;
model.c_contact=c_contact;
model.c_note=c_note;
model.c_udate=DateTime.Now;
bool ok = bll.Add(model);
if (!ok)
{
  return 2;
}
return 1;
 }
}
