/*
 * Edits one project in a form that runs as a popup. On first load only, Page_Load reads the id
 * query value, keeps it in ViewState and loads the project. It fills the text boxes, date boxes
 * and checkboxes, plus four comma-separated lists of assigned uids (image-text, photographer,
 * planner, servicer), and attaches CKFinder to the design editor. btnSubmit_Click validates the
 * form, reloads the same project from the ViewState key, copies the edited values onto it and
 * calls N47_Project_BLL.Update with the model and four uid arrays. Both handlers use the same
 * conventions: dates as "yyyy-MM-dd HH" with DateTime.MinValue shown blank, and Guid.Empty as a
 * blank order taker.
 */
using System;
using System.Collections.Generic;
using SB_Common;

using System.Web.SessionState;
using CKFinder;
using SB_Model;
using SB_BLL;

public partial class SB_admin_N47_Project_N47_Project_Edit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        // The form is filled only on first load, so a postback from the submit button keeps the
        // values the user typed instead of overwriting them with stored ones.
        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                N47_User_BLL userBll = new N47_User_BLL();
                userBll.GetModel(new System.Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

                // The id is stored in ViewState because btnSubmit_Click reloads the project from
                // this key after postback, when the query value is not read again.
                this.ViewState["key"] = Request["id"].ToString();

                N47_Project_BLL projectBLL = new N47_Project_BLL();
                // new Guid throws FormatException if the id is not a GUID string, and nothing here
                // catches it.
                SB_Model.N47_Project_Model model = projectBLL.GetModel(new System.Guid(this.ViewState["key"].ToString()));

                // Null strings become empty text, so no control receives null.
                this.txtp_note.Text = model.p_note == null ? string.Empty : model.p_note.ToString();
                // Guid.Empty means no order taker and is shown as blank text; btnSubmit_Click maps
                // blank text back to Guid.Empty.
                this.ddlp_orderTakers.Text = model.p_orderTakers == System.Guid.Empty ? string.Empty : model.p_orderTakers.ToString();
                this.txtp_name.Text = model.p_name == null ? string.Empty : model.p_name.ToString();
                // p_customer is a Guid, so this box holds its string form, which the submit path
                // parses again with PageValidate.isGuid.
                this.txtp_customer.Text = model.p_customer.ToString();
                this.txtp_depart.Text = model.p_depart == null ? string.Empty : model.p_depart.ToString();
                this.txtp_linkman.Text = model.p_linkman == null ? string.Empty : model.p_linkman.ToString();
                this.txtp_tel.Text = model.p_tel == null ? string.Empty : model.p_tel.ToString();
                this.txtp_qq.Text = model.p_qq == null ? string.Empty : model.p_qq.ToString();
                this.txtp_contact.Text = model.p_contact == null ? string.Empty : model.p_contact.ToString();
                this.txtp_address.Text = model.p_address == null ? string.Empty : model.p_address.ToString();
                // Dates are shown to the hour only, so 14:37 is written as the day followed by "
                // 14". DateTime.MinValue stands for no date and shows blank; on submit, ":00:00"
                // is appended to parse this text back.
                this.txt_Program.Text = model.p_program == DateTime.MinValue ? string.Empty : model.p_program.ToString("yyyy-MM-dd HH");
                this.txt_Production.Text = model.p_production == DateTime.MinValue ? string.Empty : model.p_production.ToString("yyyy-MM-dd HH");
                this.txt_Materiel.Text = model.p_materiel == DateTime.MinValue ? string.Empty : model.p_materiel.ToString("yyyy-MM-dd HH");
                this.txt_Dispatch.Text = model.p_dispatch == DateTime.MinValue ? string.Empty : model.p_dispatch.ToString("yyyy-MM-dd HH");
                this.txtp_internalMaterial.Text = model.p_internalMaterial == null ? string.Empty : model.p_internalMaterial.ToString();
                this.txtp_outMaterial.Text = model.p_outMaterial == null ? string.Empty : model.p_outMaterial.ToString();
                this.txtp_binding.Text = model.p_binding == null ? string.Empty : model.p_binding.ToString();
                this.txtp_design.Text = model.p_design;
                this.txtp_spe.Text = model.p_spe;
                // p_quantity and p_unitPrice are nullable, and ToString on a null value gives an
                // empty string.
                this.txtp_quantity.Text = model.p_quantity.ToString();
                this.txtp_unitPrice.Text = model.p_unitPrice.ToString();
                this.txtp_unit.Text = model.p_unit;
                this.txtp_material.Text = model.p_material;
                this.txtp_technology.Text = model.p_technology;
                // These checkboxes also decide on submit whether each of the four uid lists is
                // sent to Update at all.
                this.cbP_needPlanner.Checked = model.p_needPlanner;
                this.cbP_needImageText.Checked = model.p_needImageText;
                this.cbP_needPhote.Checked = model.p_needPhote;
                this.cbP_needServicer.Checked = model.p_needServicer;

                N47_ImageText_BLL imageTextBLL = new N47_ImageText_BLL();
                // Each list of assignments is flattened into a comma-separated string of uids in a
                // text control, and btnSubmit_Click splits the same text back into an array. A
                // null list leaves the control untouched; an empty list gives an empty string.
                List<N47_ImageText_Model> itemList = imageTextBLL.GetProjectImageText(model.p_id);

                if (itemList != null)
                {
                    // Example: two assignments with uids A and B fill the control with "A,B".
                    string[] list = new string[itemList.Count];
                    int i = 0;
                    foreach (N47_ImageText_Model m in itemList)
                    {
                        list[i++] = m.it_uid.ToString();
                    }

                    this.list_ImageText.Text = string.Join(",", list);
                }

                N47_Photographer_BLL photographerBLL = new N47_Photographer_BLL();
                // Photographers (pr_uid), planners (pl_uid) and servicers (s_uid) are flattened
                // the same way into their own controls.
                List<N47_Photographer_Model> itemList2 = photographerBLL.GetProjectPhotographer(model.p_id);

                if (itemList2 != null)
                {
                    string[] list = new string[itemList2.Count];
                    int i = 0;
                    foreach (N47_Photographer_Model m in itemList2)
                    {
                        list[i++] = m.pr_uid.ToString();
                    }

                    this.list_Photographer.Text = string.Join(",", list);
                }

                N47_Planner_BLL plannerBLL = new N47_Planner_BLL();
                List<N47_Planner_Model> itemList3 = plannerBLL.GetProjectPlanner(model.p_id);

                if (itemList3 != null)
                {
                    string[] list = new string[itemList3.Count];
                    int i = 0;
                    foreach (N47_Planner_Model m in itemList3)
                    {
                        list[i++] = m.pl_uid.ToString();
                    }

                    this.list_Planner.Text = string.Join(",", list);

                }

                N47_Servicer_BLL servicerBLL = new N47_Servicer_BLL();
                List<N47_Servicer_Model> itemList4 = servicerBLL.GetProjectServicer(model.p_id);

                if (itemList4 != null)
                {
                    string[] list = new string[itemList4.Count];
                    int i = 0;
                    foreach (N47_Servicer_Model m in itemList4)
                    {
                        list[i++] = m.s_uid.ToString();
                    }

                    this.list_Servicer.Text = string.Join(",", list);
                }

                // The file browser is attached to txtp_design with a base path resolved from the
                // application root.
                CKFinder.FileBrowser fileBrowser = new CKFinder.FileBrowser();
                fileBrowser.BasePath = this.ResolveUrl("~/CALDATO/control/editor/ckfinder/");
                fileBrowser.SetupCKEditor(this.txtp_design);

                // Stores the current admin user's u_user in the session under the key
                // CKFinder:ChidrenDir.
                Session["CKFinder:ChidrenDir"] = new SB_BLL.N47_User_BLL().GetModel(new System.Guid(SB_BLL.N47_User_BLL.getUser(SB_BLL.N47_User_BLL.Admin))).u_user;

                this.txtp_design.Text = model.p_design;
                // The return keeps a request with an id from reaching the invalid-parameter reply
                // below, so only requests without an id end there.
                return;

            }

            Response.Write("无效参数！");
            Response.End();
        }
    }

    /// <summary>
    /// Each check shows a message box and returns, so the first rule that fails stops the save and
    /// nothing is written. Once all checks pass, the method reloads the project, overwrites the
    /// form fields on it and saves it together with the uid lists.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        int quantity = 0;
        // An empty quantity is allowed and is later stored as null. Non-empty text must parse as
        // int: "12" passes, while "12.5" or "abc" is rejected. Convert.ToInt32 parses the trimmed
        // text again further down.
        if (this.txtp_quantity.Text.Trim() != string.Empty && !int.TryParse(this.txtp_quantity.Text, out quantity))
        {
            MessageBox.Show(this.Page, "错误！数量无效的数值格式！");
            return;
        }

        decimal unitPrice = 0m;
        // Same rule for the unit price as a decimal: blank becomes null, and text such as "3.50"
        // must parse.
        if (this.txtp_unitPrice.Text.Trim() != string.Empty && !decimal.TryParse(this.txtp_unitPrice.Text, out unitPrice))
        {
            MessageBox.Show(this.Page, "错误！单价无效的格式！");
            return;
        }

        // The limits are checked on the raw text, in this order, and each message reports the
        // current length: a spe of 57 characters is rejected with 57 in the message. Name and
        // customer allow 100 characters, the note 500, and the other checked fields 50.
        if (this.txtp_spe.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "规格最多只能填写50个字符！当前" + this.txtp_spe.Text.Length + "字符");
            return;
        }

        if (this.txtp_material.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "材料最多只能填写50个字符！当前" + this.txtp_material.Text.Length + "字符");
            return;
        }

        if (this.txtp_internalMaterial.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "内页用纸最多只能填写50个字符！当前" + this.txtp_internalMaterial.Text.Length + "字符");
            return;
        }

        if (this.txtp_outMaterial.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "外部用纸最多只能填写50个字符！当前" + this.txtp_outMaterial.Text.Length + "字符");
            return;
        }

        if (this.txtp_technology.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "其他工艺最多只能填写50个字符！当前" + this.txtp_technology.Text.Length + "字符");
            return;
        }

        if (this.txtp_binding.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "拆装工艺最多只能填写50个字符！当前" + this.txtp_binding.Text.Length + "字符");
            return;
        }

        if (this.txtp_note.Text.Length > 500)
        {
            MessageBox.Show(this.Page, "备注最多只能填写500个字符！当前" + this.txtp_note.Text.Length + "字符");
            return;
        }

        if (this.txtp_name.Text.Length > 100)
        {

            MessageBox.Show(this.Page, "项目名称最多只能填写100个字符！当前" + this.txtp_name.Text.Length + "字符");
            return;
        }

        if (this.txtp_customer.Text.Length > 100)
        {
            MessageBox.Show(this.Page, "客户最多只能填写100个字符！当前" + this.txtp_customer.Text.Length + "字符");
            return;
        }

        if (this.txtp_depart.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "部门(客户)最多只能填写50个字符！当前" + this.txtp_depart.Text.Length + "字符");
            return;
        }

        if (this.txtp_linkman.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "联系人最多只能填写50个字符！当前" + this.txtp_linkman.Text.Length + "字符");
            return;
        }

        if (this.txtp_tel.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "联系电话最多只能填写50个字符！当前" + this.txtp_tel.Text.Length + "字符");
            return;
        }

        if (this.txtp_qq.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "QQ最多只能填写50个字符！当前" + this.txtp_qq.Text.Length + "字符");
            return;
        }

        if (this.txtp_contact.Text.Length > 50)
        {
            MessageBox.Show(this.Page, "其他联系方式最多只能填写50个字符！当前" + this.txtp_contact.Text.Length + "字符");
            return;
        }

        // A blank order taker becomes Guid.Empty, which matches how Page_Load shows Guid.Empty;
        // any other text that is not a GUID makes new Guid throw.
        Guid orderTaker = this.ddlp_orderTakers.Text.Trim() == string.Empty ? System.Guid.Empty : new System.Guid(this.ddlp_orderTakers.Text.Trim());
        string p_name = PageValidate.InputText(this.txtp_name.Text, 100);
        // The customer box must hold a customer GUID. The next check treats a Guid.Empty result
        // from isGuid as an unknown customer and stops the save.
        Guid p_customer = PageValidate.isGuid(this.txtp_customer.Text);

        if (p_customer == System.Guid.Empty)
        {
            MessageBox.Show(this.Page, "当前客户不存在客户列表中 请联系相关人员录入！");
            return;
        }
        
        string p_depart = PageValidate.InputText(this.txtp_depart.Text, 50);
        string p_linkman = PageValidate.InputText(this.txtp_linkman.Text, 50);
        string p_tel = PageValidate.InputText(this.txtp_tel.Text, 50);
        string p_qq = PageValidate.InputText(this.txtp_qq.Text, 50);
        string p_contact = PageValidate.InputText(this.txtp_contact.Text, 50);
        string p_note = PageValidate.InputText(this.txtp_note.Text, 500);
        string p_address = PageValidate.InputText(this.txtp_address.Text, 100);
        string p_spe = PageValidate.InputText(this.txtp_spe.Text, 100);
        // Blank text becomes null in the model. The TryParse checks above make these conversions
        // succeed for non-empty input.
        int? p_quantity = this.txtp_quantity.Text.Trim() == string.Empty ? (int?)null : Convert.ToInt32(this.txtp_quantity.Text.Trim());
        decimal? p_unitPrice = this.txtp_unitPrice.Text.Trim() == string.Empty ? (decimal?)null : Convert.ToDecimal(this.txtp_unitPrice.Text.Trim());
        string p_unit = PageValidate.InputText(this.txtp_unit.Text, 50);
        string p_material = PageValidate.InputText(this.txtp_material.Text, 100);
        string p_technology = PageValidate.InputText(this.txtp_technology.Text, 100);
        string p_design = this.txtp_design.Text;
        DateTime p_program, p_production, p_materiel, p_dispatch;
        try
        {
            // Date text is expected in the "yyyy-MM-dd HH" form that Page_Load writes. Appending
            // ":00:00" turns a text ending in " 14" into a full 14:00:00 time. Blank text stores
            // DateTime.MinValue, and any FormatException stops the save with one message for all
            // four dates.
            p_program = this.txt_Program.Text == string.Empty ? DateTime.MinValue : DateTime.Parse(string.Format("{0}:00:00", this.txt_Program.Text));
            p_production = this.txt_Production.Text == string.Empty ? DateTime.MinValue : DateTime.Parse(string.Format("{0}:00:00", this.txt_Production.Text));
            p_materiel = this.txt_Materiel.Text == string.Empty ? DateTime.MinValue : DateTime.Parse(string.Format("{0}:00:00", this.txt_Materiel.Text));
            p_dispatch = this.txt_Dispatch.Text == string.Empty ? DateTime.MinValue : DateTime.Parse(string.Format("{0}:00:00", this.txt_Dispatch.Text));
        }
        catch (FormatException)
        {
            MessageBox.Show(this.Page, "无效的日期格式！");
            return;
        }
        string p_internalMaterial = PageValidate.InputText(this.txtp_internalMaterial.Text, 50);
        string p_outMaterial = PageValidate.InputText(this.txtp_outMaterial.Text, 50);
        string p_binding = PageValidate.InputText(this.txtp_binding.Text, 50);

        N47_Project_BLL projectBLL = new N47_Project_BLL();

        // The model is reloaded from the ViewState key so that fields not on this form keep their
        // stored values; only the fields below are overwritten.
        SB_Model.N47_Project_Model model = projectBLL.GetModel(new System.Guid(this.ViewState["key"].ToString()));
        model.p_note = p_note;
        model.p_orderTakers = orderTaker;
        model.p_name = p_name;
        model.p_customer = p_customer;
        model.p_depart = p_depart;
        model.p_linkman = p_linkman;
        model.p_tel = p_tel;
        model.p_qq = p_qq;
        model.p_contact = p_contact;
        model.p_address = p_address;
        model.p_design = p_design;
        model.p_spe = p_spe;
        model.p_quantity = p_quantity;
        model.p_unitPrice = p_unitPrice;
        model.p_unit = p_unit;
        model.p_material = p_material;
        model.p_technology = p_technology;
        model.p_internalMaterial = p_internalMaterial;
        model.p_outMaterial = p_outMaterial;
        model.p_binding = p_binding;
        model.p_program = p_program;
        model.p_production = p_production;
        model.p_materiel = p_materiel;
        model.p_dispatch = p_dispatch;
        model.p_needPlanner = this.cbP_needPlanner.Checked;
        model.p_needServicer = this.cbP_needServicer.Checked;
        model.p_needPhote = this.cbP_needPhote.Checked;
        model.p_needImageText = this.cbP_needImageText.Checked;

        // A uid list is sent as null when its text is blank or its checkbox is off, so an
        // unchecked role passes null whatever ids the box holds. Example: "a,b" with the box
        // checked gives the array {"a","b"}.
        string[] str_ImageText = list_ImageText.Text.Trim() == string.Empty || !cbP_needImageText.Checked ? null : this.list_ImageText.Text.Trim().Split(',');
        string[] str_Photographer = list_Photographer.Text.Trim() == string.Empty || !cbP_needPhote.Checked ? null : this.list_Photographer.Text.Trim().Split(',');
        string[] str_Planner = list_Planner.Text.Trim() == string.Empty || !cbP_needPlanner.Checked ? null : this.list_Planner.Text.Trim().Split(',');
        string[] str_Servicer = list_Servicer.Text.Trim() == string.Empty || !cbP_needServicer.Checked ? null : this.list_Servicer.Text.Trim().Split(',');

        // Update receives the model and the four arrays in one call and reports success as a bool.
        bool isSucceed = projectBLL.Update(model, str_ImageText, str_Photographer, str_Planner, str_Servicer);
        if (isSucceed)
        {
            // On success, the script closes this window and calls reload() on the opening window.
            SB_Common.MessageBox.ResponseScript(this, "window.close();window.opener.reload();");
            return;
        }
        else
        {
            // On failure the form stays open with its values, so the user can retry.
            SB_Common.MessageBox.Show(this, "错误！保存失败");
            return;
        }
    }
}
