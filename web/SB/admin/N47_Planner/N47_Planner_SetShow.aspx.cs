/*
 * Sets a boolean column of one planner entry from an AJAX call and answers with JSON {state,
 * data}. The request needs "id", "show" and "column". Only "pl_complete" changes the model, though
 * Update runs for any column name.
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
using Jayrock.Json;

public partial class SB_admin_N47_Planner_N47_Planner_SetShow : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        N47_User_BLL.AdminNotLoginBack();

        if (Request["id"] != null && Request["show"] != null && Request["column"] != null)
        {

            JsonObject Data = new JsonObject();
            // Only the exact string "true" counts as true; any other value, including "True",
            // clears the flag.
            bool show = Request["show"].ToString() == "true";


            String column = Request["column"].ToString();



            N47_Planner_BLL bll = new N47_Planner_BLL();

            N47_Planner_Model model = bll.GetModel(new Guid(Request["id"].ToString()));
            
            if (column == "pl_complete")
            {
                model.pl_complete = show;
                if (show)
                {
                    model.pl_completeDate = DateTime.Now;

                    // The format-and-parse round trip truncates the current time to the hour,
                    // matching the hour precision of the edit page.
                    model.pl_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:00:00"));

                }
                else
                {
                    // Clearing the flag resets both dates to DateTime.MinValue, which the edit
                    // page shows as the current hour.
                    model.pl_completeDate = DateTime.MinValue;
                    model.pl_date = DateTime.MinValue;
                }
                

            }
     



            bool isOk = bll.Update(model);


            if (isOk)
            {
                Data.Accumulate("state", 1);
                Data.Accumulate("data", "已保存设置！");

            }
            else
            {
                Data.Accumulate("state", -1);
                Data.Accumulate("data", "保存设置失败！");
            }

            Response.Write(Data);

            Response.End();


        }
    }
}
