/*
 * Creates a work schedule under the project given by `pid`. On first load, admins get the user
 * selector while other users have their own id placed in `ddlws_uid`. The date defaults to today,
 * and `pid` is kept in ViewState; without `pid` the page ends. Both buttons call Save, which
 * returns 1 for saved, 2 for a failed add, and 3 for invalid input. They differ only in whether
 * the window closes.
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
using SB_DBUtility;
using Jayrock.Json;

public partial class SB_admin_N47_WorkSchedule_N47_WorkSchedule_Insert : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();
        if (!IsPostBack)
        {
            SB_BLL.N47_User_BLL bll = new SB_BLL.N47_User_BLL();
            SB_Model.N47_User_Model model = bll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
            // Non-admins cannot pick a user, so the schedule is assigned to them.
            if (model.u_isAdmin) SelectUserPanel.Visible = true;
            else ddlws_uid.Text = model.u_id.ToString();

            //完成日期默认为今天
            txtws_date.Text = DateTime.Now.ToString("yyyy-MM-dd"); 

            // A missing or blank `pid` ends the page.
            if (Request["pid"] != null && Request["pid"].ToString().Trim() != string.Empty)
            {
                ViewState["pid"] = Request["pid"].ToString();
            }
            else
            {
                Response.Write("无效参数");
                Response.End();
            }
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // State 3 gets no further action here, because Save has already shown its message.
        int state = Save();
        if (state == 1)
            MessageBox.ResponseScript(this, "window.opener.reload('last');");
        else if (state == 2)
            MessageBox.Show(this, "错误！保存失败");
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Same as btnSubmit_Click, but the script also closes the window before reloading the
        // opener.
        int state = Save();
        if (state == 1)
            MessageBox.ResponseScript(this, "window.close();window.opener.reload('last');");
        else if (state == 2)
            MessageBox.Show(this, "错误！保存失败");
    }

    /// <summary>
    /// 保存，state=1成功，2失败，3为输入格式验证不通过
    /// </summary>
    private int Save()
    {
        // More than 500 characters of content returns 3 before anything is built.
        if (this.txtws_content.Text.Length > 500)
        {
            MessageBox.Show(this.Page, "完成状况最多只能填写500个字符！当前" + this.txtws_content.Text.Length + "字符");
            return 3;
        }
        // `pid` comes from ViewState set on first load; `new Guid` throws if it is not a Guid.
        Guid pid = new Guid(ViewState["pid"].ToString());
        Guid ws_uid= SB_Common.PageValidate.isGuid(this.ddlws_uid.Text.Trim());
        if (ws_uid == Guid.Empty) { MessageBox.Show (this.Page ,"操作员不存在！");  return 3; }
        DateTime ws_date;
        if (!DateTime.TryParse(txtws_date.Text, out ws_date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return 3; }
        string ws_content = PageValidate.InputText(txtws_content.Text, 500);
        string ws_note = txtws_note.Text;
        //验证已经通过,下一步实例化对象
        SB_Model.N47_WorkSchedule_Model model = new SB_Model.N47_WorkSchedule_Model();
        SB_BLL.N47_WorkSchedule_BLL bll = new SB_BLL.N47_WorkSchedule_BLL();
        // A fresh id is generated for every save, so each click adds a new record.
        model.ws_id = Guid.NewGuid();
        model.ws_pid = pid;
        model.ws_uid = ws_uid;
        model.ws_date = ws_date;
        model.ws_content = ws_content;
        model.ws_note = ws_note;
        
        // The boolean from Add is mapped to state 1 for success or 2 for failure.
        bool flg = bll.Add(model);
        if (!flg) return 2;
        else return 1;
    }

    
}
