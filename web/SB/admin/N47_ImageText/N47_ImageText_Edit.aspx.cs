/*
 * Edits the date and note of one image-text record through a form. On first load the id parameter
 * is kept in ViewState and the record's values fill the text boxes; without it the page writes an
 * error and ends. On submit the record is read again by that stored key, the two fields are
 * checked and replaced, and it is saved. On success the window closes and calls it_reload on the
 * opener.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Common;
using System.Data.SqlClient;
using SB_BLL;
using SB_Model;

public partial class SB_admin_N47_ImageText_N47_ImageText_Edit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        

        

        #region 0.0 未登录返回
        SB_BLL.N47_User_BLL.AdminNotLoginBack();//检查用户是否登录
        #endregion

        if (!IsPostBack)
        {

            #region 1.0  修改的时候  查询底层的数据
            if (Request["id"] != null)//修改的时候  查询底层的数据
            {
                this.ViewState["key"] = Request["id"].ToString();
                N47_ImageText_BLL bll = new N47_ImageText_BLL();
                N47_ImageText_Model model = bll.GetModel(new Guid(this.ViewState["key"].ToString()));

                // The date is shown to the hour only; a record holding DateTime.MinValue, meaning
                // no date, shows the current hour instead.
                txtit_date.Text = model.it_date != DateTime.MinValue ? model.it_date.ToString("yyyy-MM-dd HH") : DateTime.Now.ToString("yyyy-MM-dd HH");
                txtit_note.Text = model.it_note != null ? model.it_note.ToString() : string.Empty;



            }
            #endregion
            else//啥也没有 证明是nothing页面错误的过来的
            {
                Response.Write("无效参数！"); Response.End();
            }

          
        }



    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        if (txtit_note.Text.Length > 1000)
        { MessageBox.Show(this.Page, "备注最多只能填写1000个字符！当前" + txtit_note.Text.Length + "字符"); return; }
        DateTime it_date = DateTime.MinValue;
        // The box holds only date and hour, so ":00:00" is appended before parsing; an empty box
        // leaves it_date at DateTime.MinValue, which clears the date.
        if (txtit_date.Text.Trim() != string.Empty && !DateTime.TryParse(txtit_date.Text.Trim() + ":00:00", out it_date)) { MessageBox.Show(this.Page, "无效的日期格式！"); return; }
        string it_note = PageValidate.InputText(txtit_note.Text, 1000);

        N47_ImageText_BLL bll = new N47_ImageText_BLL();
        // Reloading by the ViewState key means fields this form does not show are written back as
        // they were read.
        N47_ImageText_Model model = bll.GetModel(new Guid(this.ViewState["key"].ToString()));

        model.it_date = it_date;
        model.it_note = it_note;
        bool bol = bll.Update(model);
        if (bol)
        {
            MessageBox.ResponseScript(this, "window.close();window.opener.it_reload();");
        }
        else
        {
            MessageBox.Show(this, "错误！保存失败");
        }

    }
}
