/*
 * Admin popup form for editing one program record's date and note. On first load the id from the
 * query string is stored in ViewState, and the loaded model fills the two text boxes. On submit
 * the same key reloads the model, and the validated fields are written back. On success the opener
 * window is told to reload and this window closes. Page_Load must have stored the key before
 * btnSubmit_Click runs, because the click handler reads it only from ViewState.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SB_Common;
using SB_Model;
using SB_BLL;

public class SB_admin_N47_Program_N47_Program_Edit : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected TextBox txtpm_date;
    protected TextBox txtpm_note;
    protected Button btnSubmit;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (!IsPostBack)
        {
            //根据页面传值初始化页面

            if (Request["id"] != null)
            {
                // The key is kept in ViewState so the click handler can reload the same record on
                // postback.
                ViewState["key"] = Request["id"].ToString();

                N47_Program_BLL bll = new N47_Program_BLL();
                // new Guid throws FormatException when the id is not a valid GUID string.
                N47_Program_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));

                //根据编辑信息为输入框赋值
                txtpm_date.Text = model.pm_date != DateTime.MinValue ? model.pm_date.ToString("yyyy-MM-dd HH") : DateTime.Now.ToString("yyyy-MM-dd HH");
                txtpm_note.Text = model.pm_note != null ? model.pm_note.ToString() : string.Empty;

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
        #region 验证录入
        // The length limit is checked on the raw text before InputText processes it.
        if (txtpm_note.Text.Length > 1000)
        {
            SB_Common.MessageBox.Show(this.Page, "备注最多只能填写1000个字符！当前" + txtpm_note.Text.Length + "字符");
            return;
        }
        #endregion


        #region 定义时间
       
        DateTime pm_date = DateTime.MinValue;
        // The box holds only date and hour (yyyy-MM-dd HH, as filled on load), so ":00:00" is
        // appended to make a full time. An empty box skips parsing and keeps DateTime.MinValue,
        // which the load code later shows as the current hour.
        if (txtpm_date.Text.Trim() != string.Empty && !DateTime.TryParse(txtpm_date.Text.Trim() + ":00:00", out pm_date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return; }
        #endregion
        #region 定义字符串

        string pm_note = SB_Common.PageValidate.InputText(txtpm_note.Text, 1000);

        #endregion


        N47_Program_BLL bll = new N47_Program_BLL();

        // The model is reloaded so that fields not on this form keep their stored values.
        var model = bll.GetModel(new Guid(ViewState["key"].ToString()));

         model.pm_date = pm_date;
         model.pm_note = pm_note;

        bool ret = bll.Update(model);

        if (ret)
        {
            // The script calls pm_reload on the opener, so this page must be opened from a window
            // that defines that function.
            SB_Common.MessageBox.ResponseScript(this, "window.close();window.opener.pm_reload();");
        }
        else
        {
            SB_Common.MessageBox.Show(this, "错误！保存失败");
        }
    }

}
