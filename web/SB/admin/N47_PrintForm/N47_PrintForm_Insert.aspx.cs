/*
 * Serves the form that creates a print-form record, open only to admins or users with the SYS
 * role. On first load it fills in a timestamp number. When a pid query value names a project, it
 * copies that project's name, size, quantity and technology into the fields and keeps the
 * project's id in the hidden field. Both buttons call Save, which checks lengths and money,
 * rejects a number that already exists, builds the model and adds it. Save returns 1 on success, 2
 * when Add fails and 3 when it has already shown a message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_BLL;
using SB_Common;
using SB_DAL;
using SB_Model;

public partial class SB_admin_N47_PrintForm_N47_PrintForm_Insert : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (!IsPostBack)
        {
            N47_User_BLL userBLL = new N47_User_BLL();
            // The current admin's id is parsed into a Guid to load the user, and Response.End
            // below stops the page for anyone who is neither admin nor SYS role.
            SB_Model.N47_User_Model userModel = userBLL.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
            if (!userModel.u_isAdmin && userModel.u_role != (int)N47_User_Role.SYS)
            {
                Response.Write("你无权访问该页面！");
                Response.End();
            }
            // The yyMMddHHmmssfff format gives a 15-character number down to milliseconds, which
            // is within the 50-character limit checked in Save.
            txtpf_number.Text = DateTime.Now.ToString("yyMMddHHmmssfff");
            // The project box is read-only, and the project link is carried by hfProject, which
            // Save parses as the parent id.
            txtProject.Attributes["ReadOnly"] = "ReadOnly";

            if (Request["pid"] != null
                && Request["pid"].ToString() != string.Empty)
            {
                Guid pid = new Guid(Request["pid"].ToString());

                N47_Project_Model project = new N47_Project_BLL().GetModel(pid);
                if (project == null)
                {
                    Response.Write("无效的参数");
                    Response.End();
                }
                txtProject.Text = project.p_name;
                hfProject.Value = project.p_id.ToString();
                txtpf_name.Text = project.p_name;
                txtpf_size.Text = project.p_spe;
                txtpf_amount.Text = project.p_quantity.ToString();
                txtpf_other.Text = project.p_technology;

            }
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        int result = Save();
        if (result == 1)
        {
            // After a save the opener list is refreshed and a new number is generated, so the next
            // entry in the same window does not hit the duplicate-number check in Save.
            MessageBox.ResponseScript(this, "window.opener.reload();");
            txtpf_number.Text = DateTime.Now.ToString("yyMMddHHmmssfff");
        }
        else if (result == 2)
        {
            // Only result 2 shows this message, because for result 3 Save has already shown its
            // own validation message.
            MessageBox.Show(this, "错误！保存失败");
            
        }
      
    }
    protected void btnClose_Click(object sender, EventArgs e)
    {
        int result = Save();
        if (result == 1)
        {
            // On success this closes the window and reloads the opener; on failure the window
            // stays open with the entered values.
            MessageBox.ResponseScript(this, "window.close();window.opener.reload();");
        }
        else if (result == 2)
        {
            MessageBox.Show(this, "错误！保存失败");

        }
     
    }

    private int Save()
    {
        #region 验证
        // Each check shows the field's limit and current length and returns 3 at the first field
        // that is too long, so later fields are not checked.
        if (this.txtpf_insidePages.Text.Length > 50)
        {
            MessageBox.Show(Page, "内页用纸最多只能填写50个字符！当前" + txtpf_insidePages.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_other.Text.Length > 50)
        {
            MessageBox.Show(Page, "其他工艺最多只能填写50个字符！当前" + txtpf_other.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_bindingStyle.Text.Length > 50)
        {
            MessageBox.Show(Page, "装订方式最多只能填写50个字符！当前" + txtpf_bindingStyle.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_delivery.Text.Length > 50)
        {
            MessageBox.Show(Page, "交货时间最多只能填写50个字符！当前" + txtpf_delivery.Text.Length + "字符");
            return 3;
        }
        // The limit here is 45, while the stored value has the dropdown text and a colon put in
        // front of it before the 50 limit is passed to InputText.
        if (this.txtpf_deliveryMode.Text.Length > 45)
        {
            MessageBox.Show(Page, "交货方式最多只能填写45个字符！当前" + txtpf_deliveryMode.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_note.Text.Length > 1000)
        {
            MessageBox.Show(Page, "备注最多只能填写1000个字符！当前" + txtpf_note.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_number.Text.Length > 50)
        {
            MessageBox.Show(Page, "编号最多只能填写50个字符！当前" + txtpf_number.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_name.Text.Length > 50)
        {
            MessageBox.Show(Page, "制作名称最多只能填写50个字符！当前" + txtpf_name.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_size.Text.Length > 50)
        {
            MessageBox.Show(Page, "规格尺寸最多只能填写50个字符！当前" + txtpf_size.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_amount.Text.Length > 50)
        {
            MessageBox.Show(Page, "数量最多只能填写50个字符！当前" + txtpf_amount.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_sumAmout.Text.Length > 50)
        {
            MessageBox.Show(Page, "印刷总页数最多只能填写50个字符！当前" + txtpf_sumAmout.Text.Length + "字符");
            return 3;
        }
        if (this.txtpf_cover.Text.Length > 50)
        {
            MessageBox.Show(Page, "封面用纸最多只能填写50个字符！当前" + txtpf_cover.Text.Length + "字符");
            return 3;
        }
        decimal money;
        // Empty money fields are allowed and become null later, but a non-empty value must parse
        // as a decimal, which the Convert.ToDecimal calls below depend on.
        if ((txtpf_money.Text != string.Empty && !decimal.TryParse(txtpf_money.Text, out money)) || (txtpf_moneyP.Text != string.Empty && !decimal.TryParse(txtpf_moneyP.Text, out money)))
        {
            MessageBox.Show(Page, "请填写金额");
            return 3;
        }
        #endregion
        #region 赋值
        string pf_insidePages = PageValidate.InputText(txtpf_insidePages.Text, 50);
        string pf_other = PageValidate.InputText(txtpf_other.Text, 50);
        string pf_bindingStyle = PageValidate.InputText(txtpf_bindingStyle.Text, 50);
        string pf_delivery = PageValidate.InputText(txtpf_delivery.Text, 50);
        // For example, dropdown text A and mode B are stored as A：B, joined by the full-width
        // colon.
        string pf_deliveryMode = PageValidate.InputText(ddlAddress.Text + "：" + txtpf_deliveryMode.Text, 50);
        string pf_note = PageValidate.InputText(txtpf_note.Text, 1000);
        DateTime pf_cdate = DateTime.Now;
        string pf_number = PageValidate.InputText(txtpf_number.Text, 50);
        string pf_name = PageValidate.InputText(txtpf_name.Text, 50);
        string pf_size = PageValidate.InputText(txtpf_size.Text, 50);
        string pf_amount = PageValidate.InputText(txtpf_amount.Text, 50);
        string pf_sumAmout = PageValidate.InputText(txtpf_sumAmout.Text, 50);
        string pf_cover = PageValidate.InputText(txtpf_cover.Text, 50);
        decimal? pf_money = txtpf_money.Text == string.Empty ? (decimal?)null : Convert.ToDecimal(txtpf_money.Text);
        decimal? pf_moneyP = txtpf_moneyP.Text == string.Empty ? (decimal?)null : Convert.ToDecimal(txtpf_moneyP.Text);
        string pf_ProcessingCompany = PageValidate.InputText(txtpf_ProcessingCompany.Text, 50);

        // The hidden field filled in Page_Load from pid supplies the parent project id.
        Guid pf_pid = new Guid(PageValidate.InputText(hfProject.Value, -1));
        #endregion

        SB_Model.N47_PrintForm_Model model = new SB_Model.N47_PrintForm_Model();
        N47_PrintForm_BLL bll = new N47_PrintForm_BLL();
        // The number must be unique among print forms, and a match returns 3 with a message before
        // any model is added.
        if (bll.isExist(N47_PrintForm_DAL.pf_number, pf_number))
        {
            MessageBox.Show(this.Page, "该编号已存在请重新填写编号");
            return 3;
        }

        // A new Guid is made for each record, and the creation date is the time Save ran.
        model.pf_id = Guid.NewGuid();
        model.pf_pid = pf_pid;
        model.pf_insidePages = pf_insidePages;
        model.pf_other = pf_other;
        model.pf_bindingStyle = pf_bindingStyle;
        model.pf_delivery = pf_delivery;
        model.pf_deliveryMode = pf_deliveryMode;
        model.pf_note = pf_note;
        model.pf_cdate = pf_cdate;
        model.pf_number = pf_number;
        model.pf_name = pf_name;
        model.pf_size = pf_size;
        model.pf_amount = pf_amount;
        model.pf_sumAmout = pf_sumAmout;
        model.pf_cover = pf_cover;
        model.pf_money = pf_money;
        model.pf_moneyP = pf_moneyP;
        model.pf_ProcessingCompany = pf_ProcessingCompany;


        // A false result from Add maps to 2, which both button handlers report as a save failure.
        bool result = bll.Add(model);
        if (!result)
        {
            return 2;
        }


        return 1;
    }
}
