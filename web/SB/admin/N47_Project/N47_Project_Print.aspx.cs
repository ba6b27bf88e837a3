/*
 * Shows a printable summary of one project: its header fields, the customer name, whether each of
 * four assignment groups has unfinished items, three milestone dates, spec details and a repeater
 * of work-schedule rows. Page_Load loads the current admin user on every request. On first load
 * with a pid it fills the literals, and it shows Panel only to admin users. btnUpload_Click
 * overwrites a fixed logo.gif under the application with an uploaded GIF after checking its
 * extension and content.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB_Model;
using SB_BLL;
using SB_Common;
using System.IO;

public partial class SB_admin_N47_Project_N47_Project_Print : System.Web.UI.Page
{
    /// <summary>
    /// Loaded on every request, postbacks included, and read for the u_isAdmin check that reveals
    /// Panel.
    /// </summary>
    N47_User_Model userModel;
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        
        N47_User_BLL userBLL = new N47_User_BLL();
        userModel = userBLL.GetModel(new System.Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        if (!IsPostBack)
        {
            if (Request["pid"] != null && Request["pid"].ToString() != string.Empty)
            {
                // new Guid throws FormatException when pid is not a GUID string; an empty pid
                // skips the whole block instead.
                Guid id = new System.Guid(Request["pid"].ToString());

                N47_Project_BLL projectBLL = new N47_Project_BLL();
                N47_Project_Model projectModel = projectBLL.GetModel(id);

                litp_name.Text = projectModel.p_name;

                N47_Customer_BLL customerBLL = new N47_Customer_BLL();
                N47_Customer_Model customerModel = customerBLL.GetModel(projectModel.p_customer);

                // The project stores only the customer's Guid, so the display name is looked up
                // through N47_Customer_BLL.
                litCustomer.Text = customerModel.c_name;
                litDepart.Text = projectModel.p_depart;
                litLinkMan.Text = projectModel.p_linkman;
                litTel.Text = projectModel.p_tel;
                litQQ.Text = projectModel.p_qq;
                litContact.Text = projectModel.p_contact;

                N47_ImageText_BLL imgTextBll = new N47_ImageText_BLL();
                // Each checkbox is ticked when isExistNotComplete returns true for this project in
                // its group: image-text, photographer, planner or servicer.
                cbTw.Checked = imgTextBll.isExistNotComplete(projectModel.p_id);

                N47_Photographer_BLL photeBLL = new N47_Photographer_BLL();
                cbsy.Checked = photeBLL.isExistNotComplete(projectModel.p_id);

                N47_Planner_BLL plannerBLL = new N47_Planner_BLL();
                cbsj.Checked = plannerBLL.isExistNotComplete(projectModel.p_id);

                N47_Servicer_BLL servicerBLL = new N47_Servicer_BLL();
                cbyw.Checked = servicerBLL.isExistNotComplete(projectModel.p_id);


                // Only the program, production and dispatch dates are printed. DateTime.MinValue
                // means unset and prints blank.
                litFangAnGao.Text = projectModel.p_program == DateTime.MinValue ? string.Empty : projectModel.p_program.ToString("yyyy-MM-dd HH");
                litZhiZuoGao.Text = projectModel.p_production == DateTime.MinValue ? string.Empty : projectModel.p_production.ToString("yyyy-MM-dd HH");
                litQuanWanCheng.Text = projectModel.p_dispatch == DateTime.MinValue ? string.Empty : projectModel.p_dispatch.ToString("yyyy-MM-dd HH");

                litp_spe.Text = projectModel.p_spe == null ? string.Empty : projectModel.p_spe.ToString();
                litp_quantity.Text = projectModel.p_quantity == null ? string.Empty : projectModel.p_quantity.ToString();
                litp_material.Text = projectModel.p_material == null ? string.Empty : projectModel.p_material.ToString();
                litp_technology.Text = projectModel.p_technology == null ? string.Empty : projectModel.p_technology.ToString();
                litp_note.Text = projectModel.p_note == null ? string.Empty : projectModel.p_note.ToString();
              
                // The pid is parsed again from the request and gives the same Guid as id above.
                bindItem(new Guid(Request["pid"].ToString()));

                if (userModel.u_isAdmin)
                {
                    this.Panel.Visible = true;
                }
            }
        }
    }

    void bindItem(Guid pid)
    {
        N47_WorkSchedule_BLL scheduleBll = new N47_WorkSchedule_BLL();
        // The project's work-schedule rows come back as a DataTable that is bound to rptItem as it
        // is.
        DataTable dt = scheduleBll.GetProjectWorkShedule(pid);

        this.rptItem.DataSource = dt;
        this.rptItem.DataBind();
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        if (FileUpload.HasFile)
        {
            string ext = Path.GetExtension(FileUpload.FileName);
            // The extension is lowercased, so ".GIF" passes; a file name without an extension
            // gives an empty string and is rejected.
            if (ext.ToLower() != ".gif")
            {

                StaticOper.MessagePop(this, "请上传.gif类型图片！");
                return;
            }
            // Besides the name, the uploaded stream itself must be recognised as an image by
            // ImageOper.IsImage.
            if (!ImageOper.IsImage(FileUpload.PostedFile.InputStream))
            {
                StaticOper.MessagePop(this, "无效的图片！");
                return;
            }

            // Every accepted upload is saved to the same logo.gif path, so the newest file
            // replaces the old one, and no confirmation is shown.
            var path = MapPath("~/CALDATO/admin/N47_Project/logo.gif");
            FileUpload.SaveAs(path);
            
        }
    }
}
