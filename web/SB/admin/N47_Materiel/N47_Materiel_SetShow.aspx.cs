/*
 * Sets one boolean field of a material record for a logged-in admin and reports the result as
 * JSON; only the column name m_complete changes anything, and when id, show or column is missing
 * nothing is written.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB_BLL;
using SB_DAL;
using SB_Common;
using Jayrock.Json;
using SB_Model;
public partial class SB_admin_N47_Materiel_N47_Materiel_SetShow : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (Request["id"] != null && Request["show"] != null && Request["column"] != null)
        {
            JsonObject returnRes = new JsonObject();
            // Only the exact text "true" counts as true; any other value, including "True", sets
            // false.
            bool hasShow = Request["show"].ToString() == "true";
            string columnName = Request["column"].ToString();

            N47_Materiel_BLL bll = new N47_Materiel_BLL();
            N47_Materiel_Model model = bll.GetModel(new Guid(Request["id"].ToString()));

            //	是否有料信息
            if (columnName == "m_complete")
            {
                model.m_complete = hasShow;
            }
            // The update runs even when the column name is not recognised, saving the record
            // unchanged and reporting success if Update returns true.
            bool isSuccess = bll.Update(model);
            if (isSuccess)
            {
                returnRes.Accumulate("state", 1);
                returnRes.Accumulate("data", "已保存设置！");
            }
            else
            {
                returnRes.Accumulate("state", -1);
                returnRes.Accumulate("data", "保存设置失败！");
            }
            //默认返回页面
            Response.Write(returnRes);
            Response.End();
        }
    }
}
