/*
 * Edits one work schedule, identified by the `id` query value. On first load the id is kept in
 * ViewState, the record is read into the form, and admins also see the user selector. On submit
 * the input is validated, the record is reloaded by that key, and non-admins are refused if they
 * do not own it. Then user, date, content and note are overwritten and saved, and on success the
 * popup closes and reloads its opener.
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

public partial class SB_admin_N47_WorkSchedule_N47_WorkSchedule_Edit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();
        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                //只有管理都可以修改其他人的计划
                SB_BLL.N47_User_BLL userBll = new SB_BLL.N47_User_BLL();
                SB_Model.N47_User_Model user = userBll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
                // Only admins get the panel for choosing another user.
                if (user.u_isAdmin) SelectUserPanel.Visible = true;

                // The key is stored in ViewState so the postback in btnSubmit_Click updates the
                // same record.
                ViewState["key"] = Request["id"].ToString();
                SB_BLL.N47_WorkSchedule_BLL bll = new SB_BLL.N47_WorkSchedule_BLL();
                SB_Model.N47_WorkSchedule_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));
                // Guid.Empty and DateTime.MinValue are treated as unset and shown as blank fields.
                this.ddlws_uid.Text = model.ws_uid != Guid.Empty ? model.ws_uid.ToString() : string.Empty;
                this.txtws_date.Text = model.ws_date != DateTime.MinValue ? model.ws_date.ToString("yyyy-MM-dd") : string.Empty;
                this.txtws_content.Text = model.ws_content != null ? model.ws_content.ToString() : string.Empty;
                this.txtws_note.Text = model.ws_note != null ? model.ws_note.ToString() : string.Empty;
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
        //开始验证输入字段
        if (this.txtws_content.Text.Length > 500)
        {
            // Content longer than 500 characters stops the save, and the message reports the
            // current length.
            MessageBox.Show(this.Page, "完成状况最多只能填写500个字符！当前" + this.txtws_content.Text.Length + "字符");
            return;
        }
        // isGuid yields Guid.Empty for text that is not a Guid, and that is treated as an unknown
        // operator.
        Guid uid = SB_Common.PageValidate.isGuid(this.ddlws_uid.Text.Trim());
        if (uid == Guid.Empty) { MessageBox.Show(this.Page, "操作员不存在！"); return; }
        DateTime date;
        if (!DateTime.TryParse(txtws_date.Text, out date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return; }
        string content = PageValidate.InputText(txtws_content.Text, 500);
        string note = txtws_note.Text;
        //验证通过
        SB_BLL.N47_WorkSchedule_BLL bll = new SB_BLL.N47_WorkSchedule_BLL();
        // The record is reloaded from storage, so fields not on the form, such as `ws_pid`, keep
        // their stored values.
        SB_Model.N47_WorkSchedule_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));
        //只有管理员可以修改其他人的计划
        SB_Model.N47_User_Model user = new SB_BLL.N47_User_BLL().GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
        // The ownership check uses the stored `ws_uid`, before it is overwritten with the
        // submitted user.
        if (!user.u_isAdmin && model.ws_uid != user.u_id) { MessageBox.Show(this.Page, "你无权修改其他人的计划！"); return; }
        model.ws_uid = uid;
        model.ws_date = date;
        model.ws_content = content;
        model.ws_note = note;

        bool flg = bll.Update(model);

        // On success, script closes this window and calls reload on the opener.
        if (flg)     
            MessageBox.ResponseScript(this, "window.close();window.opener.reload();");
        else
            MessageBox.Show(this, "错误！保存失败");
    }
}
