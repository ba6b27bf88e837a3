/*
 * Lets a logged-in admin change the date and note of one material record. The first load reads the
 * record whose id is in the query string and keeps that id in ViewState; the submit handler
 * reloads the record by that key, overwrites only the two fields and saves it.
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

public partial class SB_admin_N47_Materiel_N47_Materiel_Edit : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        //验证是否登录
        N47_User_BLL.AdminNotLoginBack();
        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                this.ViewState["key"] = Request["id"].ToString();
                N47_Materiel_BLL bll = new N47_Materiel_BLL();
                N47_Materiel_Model model = bll.GetModel(new Guid(this.ViewState["key"].ToString()));
                //	进料时间
                txtm_date.Text = model.m_date != DateTime.MinValue ? model.m_date.ToString("yyyy-MM-dd HH") : DateTime.Now.ToString("yyyy-MM-dd HH");
                //	备注
                txtm_note.Text = model.m_note != null ? model.m_note.ToString() : string.Empty;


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
        if (this.txtm_note.Text.Length > 1000)
        {
            MessageBox.Show(this.Page, "备注最多只能填写1000个字符！当前" + txtm_note.Text.Length + "字符");
            return;
        }

        DateTime m_date = DateTime.MinValue;
        // The hour-only text gets ":00:00" appended so it parses as a full time; an empty box
        // leaves m_date at DateTime.MinValue, which the next load shows as the current hour.
        if (txtm_date.Text.Trim() != string.Empty && !DateTime.TryParse(txtm_date.Text.Trim() + ":00:00", out m_date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return; }
        string m_note = SB_Common.PageValidate.InputText(txtm_note.Text, 1000);


        N47_Materiel_BLL bll = new N47_Materiel_BLL();
        N47_Materiel_Model model = bll.GetModel(new Guid(this.ViewState["key"].ToString()));

        model.m_date = m_date;
        model.m_note = m_note;

        bool isSuccess = bll.Update(model);
        if (isSuccess)
        {
            // On success the popup closes itself and calls m_reload on the window that opened it,
            // so the list there is refreshed.
            MessageBox.ResponseScript(this, "window.close();window.opener.m_reload();");
        }
        else
        {
            MessageBox.Show(this, "错误！保存失败");
        }

    }
}
