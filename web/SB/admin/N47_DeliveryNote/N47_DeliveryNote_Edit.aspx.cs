/*
 * Edits one delivery note. The first load reads the note named by id, stores that key in
 * ViewState, fills the form and binds the note's detail lines. The submit handler validates the
 * form, reloads the same note by the stored key and overwrites the editable fields. It then passes
 * the note to the BLL Update together with detail lines posted as JSON in a hidden field. On
 * success the window closes and its opener reloads.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SB_Common;
using Jayrock.Json;
using SB_BLL;
using SB_Model;
using System.IO;

public partial class SB_admin_N47_DeliveryNote_N47_DeliveryNote_Edit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        N47_User_BLL.AdminNotLoginBack();//判断是否登录
        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                // ViewState keeps the key across postbacks, and btnSubmit_Click reads it back to
                // know which note to update.
                ViewState["key"] = Request["id"].ToString();
                N47_DeliveryNote_BLL bll = new N47_DeliveryNote_BLL();
                N47_DeliveryNote_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));
                
                // Null text fields show as empty boxes.
                this.txtdn_number.Text =(model.dn_number!=null)?model.dn_number.ToString():string.Empty;
                this.ddldn_customer.Text = model.dn_customer.ToString();
                this.txtdn_address.Text = (model.dn_address != null) ? model.dn_address.ToString() : string.Empty;
                this.txtdn_delivery.Text = (model.dn_delivery != null) ? model.dn_delivery.ToString() : string.Empty;
                // A date equal to DateTime.MinValue is treated as unset and left blank.
                this.txtdn_date.Text = (model.dn_date!=DateTime.MinValue)?model.dn_date.ToString("yyyy-MM-dd HH:mm"):string.Empty;
                this.txtdn_note.Text= (model.dn_note != null) ? model.dn_note.ToString() : string.Empty;

                N47_DeliveryNoteDetails_BLL deliveryNoteDeatails_Bll = new N47_DeliveryNoteDetails_BLL();
                // The existing detail rows are bound to rptList for display on the form.
                DataTable dt= deliveryNoteDeatails_Bll.DeliveryNoteDetails(model.dn_id);
                this.rptList.DataSource =dt;
                this.rptList.DataBind();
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

        // Lengths are checked before PageValidate.InputText, which also receives the limit, so
        // oversized input stops the save and shows the current character count.
        if (this.txtdn_number.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "单号最多只能填写50个字符！当前" + this.txtdn_number.Text.Length + "字符");
            return ;
        }
        if (this.txtdn_address.Text.Length > 100)
        {
            MessageBox.Show(this.Page, "地址最多只能填写100个字符！当前" + this.txtdn_address.Text.Length + "字符");
            return ;
        }
        if (this.txtdn_delivery.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "送货单位最多只能填写50个字符！当前" + this.txtdn_delivery.Text.Length + "字符");
            return ;
        }
        if (this.txtdn_note.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "备注最多只能填写50个字符！当前" + this.txtdn_note.Text.Length + "字符");
            return ;
        }


        string _dn_number = PageValidate.InputText(txtdn_number.Text, 50);
        // A blank customer becomes Guid.Empty; any other text must be a valid GUID or the
        // constructor throws.
        Guid _dn_customer = (this.ddldn_customer.Text.Trim()==string.Empty)?Guid.Empty: new Guid(this.ddldn_customer.Text.Trim()); 
        string _dn_address = PageValidate.InputText(txtdn_address.Text, 100);
        string _dn_delivery = PageValidate.InputText(txtdn_delivery.Text, 50);
        DateTime _dn_date;
        // An empty date box fails TryParse too, so a parsable date is required before anything is
        // saved.
        if (!DateTime.TryParse(txtdn_date.Text, out _dn_date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return; }
       
        string _dn_note = PageValidate.InputText(txtdn_note.Text, 50);


        N47_DeliveryNote_BLL bll = new N47_DeliveryNote_BLL();
       
        // The note is reloaded rather than built fresh, so columns not on this form, such as
        // dn_uid, keep their stored values.
        N47_DeliveryNote_Model model =bll.GetModel(new Guid(this.ViewState["key"].ToString()));
        model.dn_number = _dn_number;
        model.dn_customer = _dn_customer;
        model.dn_address = _dn_address;
        model.dn_delivery = _dn_delivery;
        model.dn_date = _dn_date;
     
        model.dn_note = _dn_note;


        JsonArray ja = new JsonArray();
        // hfoption must hold a JSON array; the parsed lines are passed to Update together with the
        // note.
        JsonReader jsonReader = new JsonTextReader(new StringReader(this.hfoption.Value));
        ja.Import(jsonReader);
       
        bool result = bll.Update(model,ja);
        if (result) {
            MessageBox.ResponseScript(this,"window.close();window.opener.reload();");
            return;
        }
        MessageBox.Show(this, "错误！保存失败");
    }
}
