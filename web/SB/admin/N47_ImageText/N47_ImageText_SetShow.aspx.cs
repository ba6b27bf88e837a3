/*
 * Switches a boolean column of one image-text record and replies with a JSON state and message.
 * Only the column name it_complete is handled: setting it true stamps the completion time and sets
 * it_date to the current hour, while setting it false resets both to DateTime.MinValue. For any
 * other column the record is saved unchanged. Nothing is written unless id, show and column are
 * all present.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class SB_admin_N47_ImageText_N47_ImageText_SetShow : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();
        if (Request["id"] != null && Request["show"] != null && Request["column"] != null)
        {
            Jayrock.Json.JsonObject jbo = new Jayrock.Json.JsonObject();
            // Only the exact string "true" counts as on; any other value, including "True", turns
            // it off.
            bool state = Request["show"].ToString() == "true";
            string column = Request["column"].ToString();
            SB_BLL.N47_ImageText_BLL bll = new SB_BLL.N47_ImageText_BLL();
            SB_Model.N47_ImageText_Model model = bll.GetModel(new Guid(Request["id"].ToString()));
            if (column == "it_complete")
            {
                model.it_complete = state;
                if (state)
                {
                    model.it_completeDate = DateTime.Now;
                    // Formatting with zeroed minutes and seconds and then converting back
                    // truncates the time to the hour.
                    model.it_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:00:00"));
                }
                else
                {
                    model.it_completeDate = DateTime.MinValue;
                    model.it_date = DateTime.MinValue;
                }
            }

            bool flag = bll.Update(model);
            if (flag)
            {
                jbo.Accumulate("state", 1);
                jbo.Accumulate("data", "已保存设置！");
            }
            else
            {
                jbo.Accumulate("state", -1);
                jbo.Accumulate("data", "保存设置失败！");
            }
            Response.Write(jbo);
            Response.End();
        }
    }
}
