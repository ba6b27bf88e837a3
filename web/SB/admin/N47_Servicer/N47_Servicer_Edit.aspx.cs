/*
 * Edit popup for one servicer record's date and note. The first GET stores the id in
 * ViewState["key"] and fills the text boxes. btnSubms_Click reloads the record by that key,
 * validates the input and writes back only s_date and s_note, then closes the popup and calls
 * s_reload on the opener window.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB_Model;
using SB_BLL;
using System.Data.SqlClient;
using SB_Common;

public partial class SB_admin_N47_Servicer_N47_Servicer_Edit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //验证登录
        N47_User_BLL.AdminNotLoginBack();

        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                // ViewState keeps the key across postbacks; the save handler reads it from here
                // rather than from the query string.
                ViewState["key"] = Request["id"].ToString();

                N47_Servicer_BLL bll = new N47_Servicer_BLL();
                N47_Servicer_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));

                // The date is shown only to the hour, and a MinValue date, meaning unset, shows
                // the current hour instead.
                txts_date.Text = model.s_date != DateTime.MinValue ? model.s_date.ToString("yyyy-MM-dd HH") : DateTime.Now.ToString("yyyy-MM-dd HH");
                txts_note.Text = model.s_note != null ? model.s_note.ToString() : string.Empty;
            }
            else 
            {
                Response.Write("无效参数！");
                Response.End();
            }
        }
    }
    protected void btnSubms_Click(object sender, EventArgs e)
    {
        // The length limit is checked on the raw text, before filtering.
        if (txts_note.Text.Length > 1000)
        {
            MessageBox.Show(Page, "备注最多只能填写1000个字符！当前" + txts_note.Text.Length + "字符");
            return;
        }
        //转换日期
        DateTime datetime = DateTime.MinValue;
        // The hour-only text gets ":00:00" appended so "yyyy-MM-dd HH" parses as a full time. A
        // blank box leaves datetime at MinValue, which is then stored as the unset date.
        if (txts_date.Text.Trim() != string.Empty && !DateTime.TryParse(txts_date.Text.Trim() + ":00:00", out datetime)) { MessageBox.Show(this.Page, "无效的日期格式！"); return; }
        //过滤输入
        string note = PageValidate.InputText(txts_note.Text, 1000);
        //添加数据
        N47_Servicer_BLL bll = new N47_Servicer_BLL();
        // The record is reloaded so that its other fields are kept unchanged by Update.
        N47_Servicer_Model model = bll.GetModel(new Guid(ViewState["key"].ToString()));

        model.s_date = datetime;
        model.s_note = note;

        bool result = bll.Update(model);
        if (result)
        {
            MessageBox.ResponseScript(this, "window.close();window.opener.s_reload();");
        }
        else
        {
            MessageBox.Show(this, "错误！保存失败");
        }
    }
}
