/*
 * Sets the completion flag of one dispatch from an admin toggle and reports the result as JSON
 * with state 1 or -1. It does nothing unless id, show and column are all present.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Jayrock.Json;
using SB_BLL;
using SB_DAL;
using SB_Model;
using SB_DBUtility;
using SB_Common;

public partial class SB_admin_N47_Dispatch_N47_Dispatch_SetShow : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        if (Request["id"] != null && Request["show"] != null && Request["column"] != null)
        {
            JsonObject json = new JsonObject();
            // Only the exact string "true" sets the flag; any other value clears it.
            bool show = Request["show"].ToString() == "true";
            string column = Request["column"].ToString();

            N47_Dispatch_BLL bll = new N47_Dispatch_BLL();
            N47_Dispatch_Model model = bll.GetModel(new Guid(Request["id"].ToString()));
            // Only the d_complete column is handled. Any other column name still saves the record
            // unchanged and reports success if the update succeeds.
            if (column == "d_complete") model.d_complete = show;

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
