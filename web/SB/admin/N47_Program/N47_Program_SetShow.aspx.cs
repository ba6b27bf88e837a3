/*
 * Sets a boolean flag on one program record from a request carrying id, show and column, and
 * replies with JSON state 1 or -1. Only column "pm_complete" changes the model; any other column
 * still saves the record unchanged.
 */
using System;

using SB_Common;
using SB_BLL;
using Jayrock.Json;

public class SB_admin_N47_Program_N47_Program_SetShow : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (Request["id"] != null && Request["show"]!=null && Request["column"]!=null)
        {
            JsonObject result = new JsonObject();

            // Only the exact lowercase string "true" gives true; anything else, including "True",
            // gives false.
            bool show = Request["show"].ToString() == "true";
            string column = Request["column"].ToString();

            N47_Program_BLL bll = new N47_Program_BLL();

            var model = bll.GetModel(new Guid(Request["id"].ToString()));

            if (column == "pm_complete")
            {
                model.pm_complete = show;
            }

            // Update runs for every column value, so a success reply does not mean a field
            // changed.
            bool ret = bll.Update(model);

            if (ret)
            {
                result.Accumulate("state", 1);
                result.Accumulate("data", "已保存设置！");
            }
            else
            {
                result.Accumulate("state", -1);
                result.Accumulate("data", "保存设置失败！");
            }

            Response.Write(result);
            Response.End();
        }
    }
}
