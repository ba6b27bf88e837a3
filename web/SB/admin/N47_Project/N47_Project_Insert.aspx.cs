/*
 * Creates a new project record from an admin form. Page_Load sets up the CKFinder file browser for
 * the design editor and puts the admin's u_user into session on every request. Both buttons call
 * Save, which returns 1 when the record is stored, 2 when the store call fails and 3 when input is
 * rejected, in which case Save has already shown a message. Save first checks the numeric fields,
 * text lengths, customer and dates, then fills a project model. It passes the model to
 * N47_Project_BLL.Add together with comma-split staff lists, one list for each role the form marks
 * as needed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB_DAL;
using SB_BLL;
using SB_Model;
using SB_Common;
using CKFinder;

public partial class SB_admin_N47_Project_N47_Project_Insert : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();

        // Runs on postbacks too, so the editor keeps its file browser after every submit.
        FileBrowser fileBrowser = new FileBrowser();
        fileBrowser.BasePath = ResolveUrl("~/SB/control/editor/ckfinder/");
        fileBrowser.SetupCKEditor(txtp_design);
        // Stores the current admin's u_user under this session key; the admin user record is
        // fetched again on each load.
        Session["CKFinder:ChidrenDir"] = new N47_User_BLL().GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin))).u_user;
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        int result = Save();

        // A result of 3 is ignored here because Save already showed its own message; only 1 and 2
        // need a response.
        if (result == 1) MessageBox.ResponseScript(this, "window.opener.reload();");
        else if (result == 2) MessageBox.Show(this, "错误！保存失败");
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        int result = Save();

        // Same as btnSubmit_Click, except that success also closes the window after reloading the
        // opener.
        if (result == 1) MessageBox.ResponseScript(this, "window.close();window.opener.reload();");
        else if (result == 2) MessageBox.Show(this, "错误！保存失败");
    }

    private int Save()
    {
        int quantity = 0;
        // A blank quantity is allowed and skips parsing; a non-blank text that fails to parse,
        // such as "12a", stops the save with 3. The parsed value is not used later; the trimmed
        // text is converted again when the model is filled.
        if (txtp_quantity.Text.Trim() != string.Empty && !int.TryParse(txtp_quantity.Text, out quantity))
        {
            MessageBox.Show(this.Page, "错误！数量无效的数值格式！");
            return 3;
        }

        decimal price = 0;
        if (txtp_unitPrice.Text.Trim() != string.Empty && !decimal.TryParse(txtp_unitPrice.Text, out price))
        {
            MessageBox.Show(this.Page, "错误！单价无效的格式！");
            return 3;
        }

        #region Check

        // Each check compares the raw text length with its limit and returns at the first field
        // that is too long, so the user sees one message per attempt.
        if (txtp_spe.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "规格最多只能填写50个字符！当前" + txtp_spe.Text.Length + "字符");
            return 3;
        }

        if (txtp_material.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "材料最多只能填写50个字符！当前" + txtp_material.Text.Length + "字符");
            return 3;
        }

        if (txtp_internalMaterial.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "内页用纸最多只能填写50个字符！当前" + txtp_internalMaterial.Text.Length + "字符");
            return 3;
        }

        if (txtp_outMaterial.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "外部用纸最多只能填写50个字符！当前" + txtp_outMaterial.Text.Length + "字符");
            return 3;
        }

        if (txtp_technology.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "其他工艺最多只能填写50个字符！当前" + txtp_technology.Text.Length + "字符");
            return 3;
        }

        if (txtp_binding.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "拆装工艺最多只能填写50个字符！当前" + txtp_binding.Text.Length + "字符");
            return 3;
        }

        if (txtp_note.Text.Length > 500)
        {
            MessageBox.Show(this.Page, "备注最多只能填写500个字符！当前" + txtp_note.Text.Length + "字符");
            return 3;
        }

        if (txtp_name.Text.Length > 100)
        {
            MessageBox.Show(this.Page, "项目名称最多只能填写100个字符！当前" + txtp_name.Text.Length + "字符");
            return 3;
        }

        if (txtp_depart.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "部门(客户)最多只能填写50个字符！当前" + txtp_depart.Text.Length + "字符");
            return 3;
        }

        if (txtp_linkman.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "联系人最多只能填写50个字符！当前" + txtp_linkman.Text.Length + "字符");
            return 3;
        }

        if (txtp_tel.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "联系电话最多只能填写50个字符！当前" + txtp_tel.Text.Length + "字符");
            return 3;
        }

        if (txtp_qq.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "QQ最多只能填写50个字符！当前" + txtp_qq.Text.Length + "字符");
            return 3;
        }

        if (txtp_contact.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "其他联系方式最多只能填写50个字符！当前" + txtp_contact.Text.Length + "字符");
            return 3;
        }

        #endregion
        // An empty selection maps to Guid.Empty; otherwise the selected text is parsed as a Guid.
        Guid orderTaker = ddlp_orderTakers.Text.Trim() == string.Empty ? Guid.Empty : new Guid(ddlp_orderTakers.Text.Trim());

        string name = PageValidate.InputText(txtp_name.Text, 100);
        Guid customer_id = PageValidate.isGuid(txtp_customer.Text);
        // A Guid.Empty result from isGuid is treated as an unknown customer and blocks the save.
        if (customer_id == Guid.Empty)
        {
            MessageBox.Show(this.Page, "当前客户不存在客户列表中 请联系相关人员录入！");
            return 3;
        }
        string depart = PageValidate.InputText(txtp_depart.Text, 50);
        string linkman = PageValidate.InputText(txtp_linkman.Text, 50);
        string tel = PageValidate.InputText(txtp_tel.Text, 50);
        string qq = PageValidate.InputText(txtp_qq.Text, 50);
        string contact = PageValidate.InputText(txtp_contact.Text, 50);
        string address = PageValidate.InputText(txtp_address.Text, 100);
        string note = PageValidate.InputText(txtp_note.Text, 500);

        string spe = PageValidate.InputText(txtp_spe.Text, 100);
        // Blank fields become null instead of 0, so an empty quantity or price is stored as no
        // value; text reaching here has already passed the TryParse checks above.
        int? quantity2 = txtp_quantity.Text.Trim() == string.Empty ? (int?)null : Convert.ToInt32(txtp_quantity.Text.Trim());
        decimal? unitPrice = txtp_unitPrice.Text.Trim() == string.Empty ? (decimal?)null : Convert.ToDecimal(txtp_unitPrice.Text.Trim());
        string unit = PageValidate.InputText(txtp_unit.Text, 50);
        string material = PageValidate.InputText(txtp_material.Text, 100);
        string technology = PageValidate.InputText(txtp_technology.Text, 100);
        string internalMaterial = PageValidate.InputText(txtp_internalMaterial.Text, 50);
        string outMaterial = PageValidate.InputText(txtp_outMaterial.Text, 50);
        string binding = PageValidate.InputText(txtp_binding.Text, 50);

        DateTime program, production, materiel, dispatch;
        try
        {
            // Each date field holds a date and an hour, and ":00:00" completes the time, so
            // "<date> 14" parses as 2 PM on that date. A blank field becomes DateTime.MinValue,
            // which stands for "not set"; only FormatException is caught, and it returns 3.
            program = txt_Program.Text == string.Empty ? DateTime.MinValue : DateTime.Parse(string.Format("{0}:00:00", txt_Program.Text));
            production = txt_Production.Text == string.Empty ? DateTime.MinValue : DateTime.Parse(string.Format("{0}:00:00", txt_Production.Text));
            materiel = txt_Materiel.Text == string.Empty ? DateTime.MinValue : DateTime.Parse(string.Format("{0}:00:00", txt_Materiel.Text));
            dispatch = txt_Dispatch.Text == string.Empty ? DateTime.MinValue : DateTime.Parse(string.Format("{0}:00:00", txt_Dispatch.Text));
        }
        catch (FormatException)
        {
            MessageBox.Show(this.Page, "无效的日期格式！");
            return 3;
        }

        N47_Project_Model model = new N47_Project_Model();
        N47_Project_BLL projectBLL = new N47_Project_BLL();

        model.p_id = Guid.NewGuid();
        model.p_note = note;
        model.p_orderTakers = orderTaker;
        model.p_name = name;
        // The creator of the project is the currently signed-in admin.
        model.p_uid = new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin));
        model.p_customer = customer_id;
        model.p_depart = depart;
        model.p_linkman = linkman;
        model.p_tel = tel;
        model.p_qq = qq;
        model.p_contact = contact;
        model.p_address = address;
        model.p_spe = spe;
        model.p_design = txtp_design.Text;
        model.p_quantity = quantity2;
        model.p_unitPrice = unitPrice;
        model.p_unit = unit;
        model.p_material = material;
        model.p_technology = technology;
        model.p_internalMaterial = internalMaterial;
        model.p_outMaterial = outMaterial;
        model.p_binding = binding;

        model.p_program = program;
        model.p_production = production;
        model.p_materiel = materiel;
        model.p_dispatch = dispatch;

        model.p_needPlanner = cbP_needPlanner.Checked;
        model.p_needServicer = cbP_needServicer.Checked;
        model.p_needPhote = cbP_needPhote.Checked;
        model.p_needImageText = cbP_needImageText.Checked;

        // Each list is split on commas only when it is non-blank and its role checkbox is ticked;
        // otherwise null is passed, so any staff listed for an unticked role are dropped. A
        // trailing comma, as in "a,", yields an empty last entry.
        String[] str_ImageText = (list_ImageText.Text.Trim() != string.Empty && cbP_needImageText.Checked) ? list_ImageText.Text.Trim().Split(',') : null;
        String[] str_Photographer = (list_Photographer.Text.Trim() != string.Empty && cbP_needPhote.Checked) ? list_Photographer.Text.Trim().Split(',') : null;
        String[] str_Planner = (list_Planner.Text.Trim() != string.Empty && cbP_needPlanner.Checked) ? list_Planner.Text.Trim().Split(',') : null;
        String[] str_Servicer = (list_Servicer.Text.Trim() != string.Empty && cbP_needServicer.Checked) ? list_Servicer.Text.Trim().Split(',') : null;

        // Uses the server's local time as the creation time.
        model.p_cdate = DateTime.Now;

        // The model and all four lists go to one Add call; a false result becomes 2 and triggers
        // the save-failed message.
        bool isSucceed = projectBLL.Add(model, str_ImageText, str_Photographer, str_Planner, str_Servicer);
        if (!isSucceed)
        {
            return 2;
        }

        return 1;
    }
}
