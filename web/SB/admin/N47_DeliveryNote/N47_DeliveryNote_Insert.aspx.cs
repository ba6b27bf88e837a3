/*
 * Creates a delivery note. The first load prefills a timestamp-based number and the current time.
 * Both buttons call Save, which validates the form and builds a note with a new GUID and the
 * logged-in user as dn_uid. Save passes the note to the BLL Add, along with detail lines read as a
 * JSON array from a hidden field. It returns 1 on success, 2 when Add fails and 3 when validation
 * stopped it. The two buttons differ only in whether the window closes after the opener reloads.
 */
using System;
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

public partial class SB_admin_N47_DeliveryNote_N47_DeliveryNote_Insert : System.Web.UI.Page
{
    public static string pid = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();//判断是否登录
        if (!IsPostBack)
        {
            // The default number has 15 digits: two each for year, month, day, hour, minute and
            // second, then three for milliseconds.
            txtdn_number.Text= DateTime.Now.ToString("yyMMddHHmmssfff");
            txtdn_date.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");


        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Result 3 needs no handling here because Save has already shown its validation message.
        int result=Save();
        if (result == 1)
        {
            // The window stays open for another entry while the opener is asked to reload with
            // 'last'.
            MessageBox.ResponseScript(this, "window.opener.reload('last');");
        }
        else if (result == 2)
        {
            MessageBox.Show(this, "错误！保存失败");
        }
        
    }
    protected void btnClose_Click(object sender, EventArgs e)
    {

        int result = Save();
        if (result == 1)
        {
            MessageBox.ResponseScript(this, "window.close();window.opener.reload('last');");
        }
        else if (result == 2)
        {
            MessageBox.Show(this, "错误！保存失败");
        }
    }
    /// <summary>
    /// 保存
    /// </summary>
    private int Save()
    {
        // Same limits as the edit page; checking before InputText stops the save and reports the
        // current length.
        if (this.txtdn_number.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "单号最多只能填写50个字符！当前" + this.txtdn_number.Text.Length + "字符");
            return 3;
        }
        if (this.txtdn_address.Text.Length > 100)
        {
            MessageBox.Show(this.Page, "地址最多只能填写100个字符！当前" + this.txtdn_address.Text.Length + "字符");
            return 3;
        }
        if (this.txtdn_delivery.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "送货单位最多只能填写50个字符！当前" + this.txtdn_delivery.Text.Length + "字符");
            return 3;
        }
        if (this.txtdn_note.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "备注最多只能填写50个字符！当前" + this.txtdn_note.Text.Length + "字符");
            return 3;
        }
        string _dn_number = PageValidate.InputText(txtdn_number.Text, 50);
        Guid _dn_customer = (this.ddldn_customer.Text.Trim() == string.Empty) ? Guid.Empty : new Guid(this.ddldn_customer.Text.Trim());
        string _dn_address = PageValidate.InputText(txtdn_address.Text, 100);
        string _dn_delivery = PageValidate.InputText(txtdn_delivery.Text, 50);
        DateTime _dn_date;
        if (!DateTime.TryParse(txtdn_date.Text, out _dn_date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return 3; }
        string _dn_note = PageValidate.InputText(txtdn_note.Text, 50);
        N47_DeliveryNote_Model model = new N47_DeliveryNote_Model();
        N47_DeliveryNote_BLL bll = new N47_DeliveryNote_BLL();

        // Each Save makes a fresh id, so every successful click adds a separate note.
        model.dn_id = Guid.NewGuid();
        model.dn_number = _dn_number;
        model.dn_customer = _dn_customer;
        model.dn_address = _dn_address;
        model.dn_delivery = _dn_delivery;
        model.dn_date = _dn_date;
        // The creator comes from the logged-in admin, not from the form.
        model.dn_uid = new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin));
        model.dn_note = _dn_note;

        JsonArray ja = new JsonArray();
        // hfoption must contain a JSON array of detail lines; it is parsed before Add runs.
        JsonReader jsonReader = new JsonTextReader(new StringReader(this.hfoption.Value));
        ja.Import(jsonReader);
       
        bool result = bll.Add(model,ja);
        if (!result)
        {
            return 2;
        }
        return 1;
       
    }
}
