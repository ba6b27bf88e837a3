/*
 * Edits the date and note of one planner entry in a popup window. The first GET stores the "id"
 * request value in ViewState, then loads the record into the text boxes. On submit, the input is
 * checked and the record is reloaded by that stored key, and only these two fields are overwritten
 * before the update. On success, a script closes the popup and refreshes the opener's list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using SB_BLL;
using SB_Model;
using SB_DBUtility;
using SB_Common;

public partial class SB_admin_N47_Planner_N47_Planner_Edit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                // The key is kept in ViewState so the postback handler can find the record without
                // the query string.
                ViewState["key"] = Request["id"].ToString();

                N47_Planner_BLL bll = new N47_Planner_BLL();

                N47_Planner_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));

                // Dates are shown at hour precision. An unset date (DateTime.MinValue) is shown as
                // the current hour.
                txtpl_date.Text = model.pl_date==DateTime.MinValue?DateTime.Now.ToString("yyyy-MM-dd HH"): model.pl_date.ToString("yyyy-MM-dd HH");
                txtpl_note.Text = model.pl_note==null?string.Empty: model.pl_note.ToString();
            }
            else
            {
                Response.Write("无效参数！");
                Response.End();
            }
        }

    }
    
    /// <summary>
    ///更新数据库操作
    /// </summary>
    protected void btnSubmpl_Click(object sender, EventArgs e)
    {


        // This length check runs on the raw text, before PageValidate.InputText is applied with
        // the same 1000 limit.
        if (txtpl_note.Text.Length > 1000)
        {
            MessageBox.Show(this.Page, "备注最多只能填写1000个字符！当前" + txtpl_note.Text.Length + "字符");
            return;

        }

        DateTime pl_date = DateTime.MinValue;
        // The box holds "yyyy-MM-dd HH", so ":00:00" is appended to make it parseable. An empty
        // box skips parsing and saves DateTime.MinValue.
        if (txtpl_date.Text.Trim() != string.Empty && !DateTime.TryParse(txtpl_date.Text.Trim() + ":00:00", out pl_date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return; }

        string pl_note = PageValidate.InputText(txtpl_note.Text, 1000);

        N47_Planner_BLL bll = new N47_Planner_BLL();

        N47_Planner_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));
        
        model.pl_date = pl_date;
        model.pl_note = pl_note;

        bool isOk = bll.Update(model);

        if (isOk)
        {
            // The script calls pl_reload on the opener window, so the opener must define that
            // function.
            MessageBox.ResponseScript(this.Page, "window.close();window.opener.pl_reload();");

        }
        else
        {
            MessageBox.Show(this.Page, "错误！保存失败");
        }
    }
}
