/*
 * Edits the date and note of one dispatch in a popup form. The first load reads the id from the
 * request, keeps it in ViewState and fills the text boxes. The submit handler checks the inputs,
 * reloads the record by that kept key, overwrites the two fields and saves. A successful save
 * closes the window and asks the opener to reload its list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Jayrock.Json;
using SB_BLL;
using SB_DAL;
using SB_Model;
using SB_DBUtility;
using SB_Common;

public partial class SB_admin_N47_Dispatch_N47_Dispatch_Edit : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected TextBox txtd_date;
    protected TextBox txtd_note;
    protected Button btnSubmit;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                // Kept in ViewState because btnSubmit_Click reads the key on postback, when the
                // form is not filled from the request again.
                ViewState["key"] = Request["id"].ToString();
                N47_Dispatch_BLL bll = new N47_Dispatch_BLL();
                N47_Dispatch_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));
                // DateTime.MinValue stands for no date and is shown as the current hour; the
                // hour-only format matches the parse on submit.
                txtd_date.Text = model.d_date != DateTime.MinValue ? model.d_date.ToString("yyyy-MM-dd HH") : DateTime.Now.ToString("yyyy-MM-dd HH");
                txtd_note.Text = model.d_note != null ? model.d_note.ToString() : string.Empty;
            }
            else
            {
                Response.Write("无效参数！");
                Response.End();
            }
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        if (txtd_note.Text.Length > 1000)
        {
          SB_Common.MessageBox.Show(this.Page, "备注最多只能填写1000个字符！当前" + txtd_note.Text.Length + "字符");
          return;
        }
        DateTime d_date = DateTime.MinValue;
        // The box holds a value like yyyy-MM-dd HH, so ":00:00" is appended to give a full time.
        // An empty box leaves d_date at DateTime.MinValue, and that value is saved.
        if (txtd_date.Text.Trim() != string.Empty && !DateTime.TryParse(txtd_date.Text.Trim() + ":00:00", out d_date)) { SB_Common.MessageBox.Show(this.Page, "无效的日期格式！"); return; }
        string d_note =SB_Common.PageValidate.InputText(txtd_note.Text,1000);
        
        N47_Dispatch_BLL bll = new N47_Dispatch_BLL();
        N47_Dispatch_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));
        model.d_date = d_date;
        model.d_note = d_note;

        bool result = bll.Update(model);
        if (result)
        {
            SB_Common.MessageBox.ResponseScript(this, "window.close();window.opener.d_reload();");
        }
        else
        {
            SB_Common.MessageBox.Show(this, "错误！保存失败");
        }
    }
}
