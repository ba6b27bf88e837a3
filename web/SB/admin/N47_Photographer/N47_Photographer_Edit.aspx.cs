/*
 * Edits the count, hour-precision date and note of one photographer record in a pop-up form, after
 * requiring an admin login. The first load keeps the id in ViewState and fills the text boxes. The
 * submit handler checks the input, reloads the record by that ViewState key, overwrites those
 * three fields and saves. On success a script closes the window and asks the opener to reload its
 * list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using SB_Common;
using SB_BLL;
using SB_DAL;
using SB_Model;
using SB_DBUtility;

public partial class SB_admin_N47_Photographer_N47_Photographer_Edit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                // ViewState carries the key to btnSubmit_Click, which does not read the query
                // string again.
                this.ViewState["key"] = Request["id"].ToString();
                N47_Photographer_BLL pr_bll = new N47_Photographer_BLL();
                N47_Photographer_Model pr_model = pr_bll.GetModel(new Guid(this.ViewState["key"].ToString()));

                txtpr_number.Text = pr_model.pr_number.HasValue ? pr_model.pr_number.ToString(): string.Empty;
                // Dates are shown to the hour; an unset date (DateTime.MinValue) shows the current
                // hour instead.
                txtpr_date.Text = (pr_model.pr_date != DateTime.MinValue) ? pr_model.pr_date.ToString("yyyy-MM-dd HH") : DateTime.Now.ToString("yyyy-MM-dd HH");
                txtpr_note.Text = pr_model.pr_note != null ? pr_model.pr_note.ToString() : string.Empty;
            }
            else
            {
                Response.Write("无效参数！"); Response.End();
            }
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        int temp;
        if (!int.TryParse(txtpr_number.Text, out temp))
        {
            MessageBox.Show(this.Page, "错误！摄影数量无效的数值格式！"); return;
        }
        if (txtpr_note.Text.Length > 1000)
        {
            MessageBox.Show(this.Page, "备注最多只能填写1000个字符！当前" + txtpr_note.Text.Length + "字符"); return;
        }

        int pr_number = int.Parse(txtpr_number.Text);
        DateTime pr_date = DateTime.MinValue;
        // The text box holds "yyyy-MM-dd HH", so ":00:00" is appended to parse a whole-hour time;
        // an empty box leaves pr_date at DateTime.MinValue.
        if (txtpr_date.Text.Trim() != string.Empty && !DateTime.TryParse(txtpr_date.Text.Trim() + ":00:00", out pr_date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return; }
        string pr_note = SB_Common.PageValidate.InputText(txtpr_note.Text, 1000);
        N47_Photographer_BLL pr_bll = new N47_Photographer_BLL();
        N47_Photographer_Model pr_model = pr_bll.GetModel(new Guid(this.ViewState["key"].ToString()));
        pr_model.pr_number = pr_number;
        pr_model.pr_date = pr_date;
        pr_model.pr_note = pr_note;
        bool flag = pr_bll.Update(pr_model);
        if (flag)
        {
            MessageBox.ResponseScript(this, "window.close();window.opener.pr_reload();");
        }
        else
        {
            MessageBox.Show(this, "错误！保存失败");
        }
    }
}
