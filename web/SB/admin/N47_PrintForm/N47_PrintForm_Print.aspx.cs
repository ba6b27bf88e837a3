/*
 * Fills a print view of one print-form record chosen by the id query value, after the admin login
 * check. A missing or blank id writes an error text, and an id with no record writes an empty
 * response. Both cases end the request before any field is read. Each text field of the record is
 * copied into its literal, and a null field is shown as an empty string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_BLL;
using SB_Common;

public partial class SB_admin_N47_PrintForm_N47_PrintForm_Print : System.Web.UI.Page
{
    /// <summary>
    /// Holds the record's pf_name once Page_Load has run, and stays empty on postbacks.
    /// </summary>
    public string name = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (!IsPostBack)
        {


            SB_Model.N47_PrintForm_Model model = null;
            if (Request["id"] != null
                && Request["id"].ToString().Trim() != string.Empty)
            {
                N47_PrintForm_BLL bll = new N47_PrintForm_BLL();
                model = bll.GetModel(new Guid(Request["id"].ToString()));

                if (model == null)
                {
                    Response.Write("");
                    Response.End();

                }
            }
            else
            {
                Response.Write("无效的参数！");
                Response.End();
            }
            // This line is reached only with a loaded model, because both failure paths call
            // Response.End, which stops the page.
            name = model.pf_name;
            // Null fields become empty strings, so the literal renders nothing instead of failing
            // on ToString.
            litpf_insidePages.Text = model.pf_insidePages == null ? string.Empty : model.pf_insidePages.ToString();
            litpf_other.Text = model.pf_other == null ? string.Empty : model.pf_other.ToString();
            litpf_bindingStyle.Text = model.pf_bindingStyle == null ? string.Empty : model.pf_bindingStyle.ToString();
            litpf_delivery.Text = model.pf_delivery == null ? string.Empty : model.pf_delivery.ToString();
            litpf_deliveryMode.Text = model.pf_deliveryMode == null ? string.Empty : model.pf_deliveryMode.ToString();
            litpf_note.Text = model.pf_note == null ? string.Empty : model.pf_note.ToString();
            this.litpf_number.Text= model.pf_number== null ? string.Empty : model.pf_number.ToString();
            this.litpf_name.Text= model.pf_name== null ? string.Empty : model.pf_name.ToString();
            this.litpf_size.Text= model.pf_size== null ? string.Empty : model.pf_size.ToString();
            this.litpf_amount.Text= model.pf_amount== null ? string.Empty : model.pf_amount.ToString();
            this.litpf_sumAmout.Text= model.pf_sumAmout== null ? string.Empty : model.pf_sumAmout.ToString();
            this.litpf_cover.Text= model.pf_cover== null ? string.Empty : model.pf_cover.ToString();

           
        }
    }
}
