/*
 * Toggles a boolean column on one servicer record from a request carrying id, show and column, and
 * answers with JSON state 1 or -1. Only the column value "s_complete" changes the record; for any
 * other column, the unchanged model is still passed to Update.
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
using Jayrock.Json;

public partial class SB_admin_N47_Servicer_N47_Servicer_SetShow : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //验证登录
        N47_User_BLL.AdminNotLoginBack();

        if (Request["id"] != null && Request["show"] != null && Request["column"] != null)
        {
            JsonObject json = new JsonObject();
            // Only the exact string "true" counts as true; "True" or "1" gives false.
            bool show = (Request["show"].ToString() == "true");
            string column = Request["column"].ToString();
            N47_Servicer_Model model;

            //实际添加
            N47_Servicer_BLL bll = new N47_Servicer_BLL();
            model = bll.GetModel(new Guid(Request["id"].ToString()));
            if (column == "s_complete")
            {
                model.s_complete = show;
                if (show)
                {
                    model.s_completeDate = DateTime.Now;
                    // s_date is cut to the current hour, for example 14:37 becomes 14:00:00, which
                    // matches the hour-only format of the edit page.
                    model.s_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:00:00"));
                }
                else
                {
                    // Clearing completion resets both dates to MinValue, the value the edit page
                    // treats as unset.
                    model.s_completeDate = DateTime.MinValue;
                    model.s_date = DateTime.MinValue;
                }
            }
            bool result = bll.Update(model);
            if (result)
            {
                json.Accumulate("state", 1);
                json.Accumulate("data", "已保存设置！");
            }
            else
            {
                json.Accumulate("state", -1);
                json.Accumulate("data", "保存设置失败！");
            }
            Response.Write(json);
            Response.End();
        }
    }
}
