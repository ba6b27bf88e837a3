/*
 * Sets a flag on one photographer record from the query values id, show and column, after
 * requiring an admin login, and answers with JSON state and data.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using SB_Model;
using SB_BLL;
using Jayrock.Json;

public partial class SB_admin_N47_Photographer_N47_Photographer_SetShow : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        #region 设置数据
        if (Request["id"] != null && Request["show"] != null && Request["column"] != null)
        {
            JsonObject rq = new JsonObject();
            bool show;
            // Only the exact lowercase text "true" counts as true.
            show = Request["show"].ToString() == "true";
            string column = Request["column"].ToString();
            N47_Photographer_BLL pr_bll = new N47_Photographer_BLL();
            N47_Photographer_Model pr_model = pr_bll.GetModel(new Guid(Request["id"].ToString()));
            // Other column values change nothing, yet the record is still saved and reported as
            // saved.
            if (column == "pr_complete")
            {
                pr_model.pr_complete = show;
                // Completing stamps the exact time and a pr_date cut to the hour, so 14:37 becomes
                // 14:00:00; clearing resets both to DateTime.MinValue.
                if (show) { pr_model.pr_completeDate = DateTime.Now; pr_model.pr_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:00:00")); }
                else { pr_model.pr_completeDate = DateTime.MinValue; pr_model.pr_date = DateTime.MinValue; }
            }
            bool flag = pr_bll.Update(pr_model);
            if (flag)
            {
                rq.Accumulate("state", 1);
                rq.Accumulate("data", "已保存设置！");
            }
            else
            {
                rq.Accumulate("state", -1);
                rq.Accumulate("data", "保存设置失败！");
            }

            Response.Write(rq);
            Response.End();
        }
        #endregion
    }
}
