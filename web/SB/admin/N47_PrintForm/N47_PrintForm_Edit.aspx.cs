/*
 * Edits one existing print form picked by the "id" query value. On first load the record is read,
 * its fields are copied into the text boxes and the project name is shown read-only. The id is
 * kept in ViewState so the postback can reload the same record. On submit, lengths are checked and
 * each field is passed through InputText. The record is re-read, a changed pf_number is checked
 * for duplicates, and the new values are written onto that model before Update. On success a
 * script closes the window and reloads its opener.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB_BLL;
using SB_Model;
using SB_Common;
using SB_DAL;

public class SB_admin_N47_PrintForm_N47_PrintForm_Edit : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected Literal litProject;
    protected TextBox txtpf_number;
    protected RequiredFieldValidator rfvpf_number;
    protected TextBox txtpf_name;
    protected RequiredFieldValidator rfvpf_name;
    protected TextBox txtpf_size;
    protected TextBox txtpf_amount;
    protected TextBox txtpf_sumAmout;
    protected TextBox txtpf_cover;
    protected TextBox txtpf_insidePages;
    protected TextBox txtpf_other;
    protected TextBox txtpf_bindingStyle;
    protected TextBox txtpf_delivery;
    protected TextBox txtpf_deliveryMode;
    protected TextBox txtpf_money;
    protected RegularExpressionValidator revpf_money;
    protected TextBox txtpf_moneyP;
    protected RegularExpressionValidator revpf_moneyP;
    protected TextBox txtpf_ProcessingCompany;
    protected TextBox txtpf_note;
    protected Button btnSubmit;
    protected HtmlForm form1;

    /// <summary>
    /// Fields are bound only on the first GET, so a postback keeps what the user typed instead of
    /// overwriting it from the database.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                // ViewState keeps the id across postbacks, and btnSubmit_Click depends on it being
                // set here.
                this.ViewState["key"] = Request["id"].ToString();
                N47_PrintForm_BLL bll = new N47_PrintForm_BLL();
                // The id must be a well-formed GUID or the Guid constructor throws.
                N47_PrintForm_Model model = bll.GetModel(new Guid(this.ViewState["key"].ToString()));
                //绑定相应对象

                txtpf_insidePages.Text = model.pf_insidePages != null ? model.pf_insidePages.ToString() : String.Empty;
                txtpf_other.Text = model.pf_other != null ? model.pf_other.ToString() : String.Empty;
                txtpf_bindingStyle.Text = model.pf_bindingStyle != null ? model.pf_bindingStyle.ToString() : String.Empty;
                txtpf_delivery.Text = model.pf_delivery != null ? model.pf_delivery.ToString() : String.Empty;
                txtpf_deliveryMode.Text = model.pf_deliveryMode != null ? model.pf_deliveryMode.ToString() : String.Empty;
                txtpf_note.Text = model.pf_note != null ? model.pf_note.ToString() : String.Empty;
                // The project is only displayed. The submit handler never assigns pf_pid, so the
                // project cannot be changed on this form.
                N47_Project_Model projectModel = new N47_Project_BLL().GetModel(model.pf_pid);
                this.litProject.Text = projectModel.p_name;
                txtpf_number.Text = model.pf_number != null ? model.pf_number.ToString() : String.Empty;
                txtpf_name.Text = model.pf_name != null ? model.pf_name.ToString() : String.Empty;
                txtpf_size.Text = model.pf_size != null ? model.pf_size.ToString() : String.Empty;
                txtpf_amount.Text = model.pf_amount != null ? model.pf_amount.ToString() : String.Empty;
                txtpf_sumAmout.Text = model.pf_sumAmout != null ? model.pf_sumAmout.ToString() : String.Empty;
                txtpf_cover.Text = model.pf_cover != null ? model.pf_cover.ToString() : String.Empty;
                // Nullable ToString gives an empty string when no money value is stored.
                txtpf_money.Text = model.pf_money.ToString();
                txtpf_moneyP.Text = model.pf_moneyP.ToString();
                txtpf_ProcessingCompany.Text = model.pf_ProcessingCompany.ToString();
                
            }
            else
            {
                // With no id there is no record to edit, so a message is written and the response
                // ends.
                Response.Write("无效参数！");
                Response.End();
            }
        }
    }
    /// <summary>
    /// Every early return shows a message and leaves the record unchanged. Checks run in order and
    /// stop at the first failure.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Each length is checked first so the user gets the count, for example 57 characters
        // against 50, and the same limits are then passed to InputText.
        if (this.txtpf_insidePages.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "内页用纸最多只能填写50个字符！当前" + this.txtpf_insidePages.Text.Length + "字符");
            return;
        }
        if (this.txtpf_other.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "其他工艺最多只能填写50个字符！当前" + this.txtpf_other.Text.Length + "字符");
            return;
        }
        if (this.txtpf_bindingStyle.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "装订方式最多只能填写50个字符！当前" + this.txtpf_bindingStyle.Text.Length + "字符");
            return;
        }
        if (this.txtpf_delivery.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "交货时间最多只能填写50个字符！当前" + this.txtpf_delivery.Text.Length + "字符");
            return;
        }
        if (this.txtpf_deliveryMode.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "交货方式最多只能填写50个字符！当前" + this.txtpf_deliveryMode.Text.Length + "字符");
            return;
        }
        if (this.txtpf_note.Text.Length > 1000)
        {
            MessageBox.Show(this.Page, "备注最多只能填写1000个字符！当前" + this.txtpf_note.Text.Length + "字符");
            return;
        }
        if (this.txtpf_number.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "编号最多只能填写50个字符！当前" + this.txtpf_number.Text.Length + "字符");
            return;
        }
        if (this.txtpf_name.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "制作名称最多只能填写50个字符！当前" + this.txtpf_name.Text.Length + "字符");
            return;
        }
        if (this.txtpf_size.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "规格尺寸最多只能填写50个字符！当前" + this.txtpf_size.Text.Length + "字符");
            return;
        }
        if (this.txtpf_amount.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "数量最多只能填写50个字符！当前" + this.txtpf_amount.Text.Length + "字符");
            return;
        }
        if (this.txtpf_sumAmout.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "印刷总页数最多只能填写50个字符！当前" + this.txtpf_sumAmout.Text.Length + "字符");
            return;
        }
        if (this.txtpf_cover.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "封面用纸最多只能填写50个字符！当前" + this.txtpf_cover.Text.Length + "字符");
            return;
        }
        // The stored values are the InputText results, not the raw box text.
        string pf_insidePages = SB_Common.PageValidate.InputText(this.txtpf_insidePages.Text, 50);
        string pf_other = SB_Common.PageValidate.InputText(this.txtpf_other.Text, 50);
        string pf_bindingStyle = SB_Common.PageValidate.InputText(this.txtpf_bindingStyle.Text, 50);
        string pf_delivery = SB_Common.PageValidate.InputText(this.txtpf_delivery.Text, 50);
        string pf_deliveryMode = SB_Common.PageValidate.InputText(this.txtpf_deliveryMode.Text, 50);
        string pf_note = SB_Common.PageValidate.InputText(this.txtpf_note.Text, 1000);
        string pf_number = SB_Common.PageValidate.InputText(this.txtpf_number.Text, 50);
        string pf_name = SB_Common.PageValidate.InputText(this.txtpf_name.Text, 50);
        string pf_size = SB_Common.PageValidate.InputText(this.txtpf_size.Text, 50);
        string pf_amount = SB_Common.PageValidate.InputText(this.txtpf_amount.Text, 50);
        string pf_sumAmout = SB_Common.PageValidate.InputText(this.txtpf_sumAmout.Text, 50);
        string pf_cover = SB_Common.PageValidate.InputText(this.txtpf_cover.Text, 50);

        //创建Model
        N47_PrintForm_BLL bll = new N47_PrintForm_BLL();
        // The record is re-read by the ViewState id so fields this form does not edit, such as
        // pf_pid, keep their stored values when Update runs.
        N47_PrintForm_Model model = bll.GetModel(new Guid(this.ViewState["key"].ToString()));
        // Empty text stores null. Any other text goes through Convert.ToDecimal under the current
        // culture and throws if it is not numeric.
        decimal? pf_money = (txtpf_money.Text==string.Empty?(decimal?)null:Convert.ToDecimal(txtpf_money.Text));
        decimal? pf_moneyP = (txtpf_moneyP.Text == string.Empty ? (decimal?)null : Convert.ToDecimal(txtpf_moneyP.Text));
        string pf_ProcessingCompany = SB_Common.PageValidate.InputText(this.txtpf_ProcessingCompany.Text, 50);
        // The duplicate check runs only when the number changed, so saving a record with its own
        // number does not collide with itself.
        if (model.pf_number != pf_number && bll.isExist(N47_PrintForm_DAL.pf_number, pf_number))
        {
            MessageBox.Show(this.Page, "该编号已存在请重新填写编号");
            return;
        }
        
        //更新操作

        model.pf_insidePages = pf_insidePages;
        model.pf_other = pf_other;
        model.pf_bindingStyle = pf_bindingStyle;
        model.pf_delivery = pf_delivery;
        model.pf_deliveryMode = pf_deliveryMode;
        model.pf_note = pf_note;
        // The number assigned here has already passed the duplicate check above.
        model.pf_number = pf_number;
        model.pf_name = pf_name;
        model.pf_size = pf_size;
        model.pf_amount = pf_amount;
        model.pf_sumAmout = pf_sumAmout;
        model.pf_cover = pf_cover;
        model.pf_money = pf_money;
        model.pf_moneyP = pf_moneyP;
        model.pf_ProcessingCompany = pf_ProcessingCompany;
        
        // Update returns whether the save succeeded, and that result picks between the close
        // script and the error message.
        bool flag = bll.Update(model);
        if (flag)
        {
            // The script closes this popup and reloads the window that opened it, so the list
            // shows the saved values.
            MessageBox.ResponseScript(this, "window.close();" +
                    "window.opener.reload();");
        }
        else
        {
            // On failure the window stays open with the user's input intact.
            MessageBox.Show(this, "错误！保存失败");
        }
    }
}
