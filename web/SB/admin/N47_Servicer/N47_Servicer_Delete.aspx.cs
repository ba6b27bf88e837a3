/*
 * Deletes servicer records through N47_Servicer_BLL.Delete and answers with JSON holding a state
 * of 1 or -1 and a data value. A single id in deleteKey is handled first. Because that branch ends
 * the response, a deleteList in the same request is only processed when deleteKey is absent.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB_Common;
using SB_Model;
using SB_BLL;
using SB_DBUtility;
using Jayrock.Json;

public partial class SB_admin_N47_Servicer_N47_Servicer_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //验证登录
        N47_User_BLL.AdminNotLoginBack();

        if (Request["deleteKey"] != null)
        {
            N47_Servicer_BLL bll = new N47_Servicer_BLL();
            JsonObject json = new JsonObject();

            try
            {
                // Success requires the BLL to report exactly one deleted record; a count of 0 or
                // any other count gives state -1.
                bool flag = (bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1);
                if (flag)
                {
                    json.Accumulate("state", 1);
                    json.Accumulate("data", "已删除该项!");
                }
                else
                {
                    json.Accumulate("state", -1);
                    json.Accumulate("data", "删除操作失败！");
                }
            }
            catch (Exception) 
            {
                // Any exception, not only a related-data conflict, is reported with the
                // related-data message.
                json.Accumulate("state", -1);
                json.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }
            Response.Write(json);
            Response.End();
        }

        if (Request["deleteList"] != null)
        {
            N47_Servicer_BLL bll = new N47_Servicer_BLL();
            JsonObject json = new JsonObject();

            string deleteItems = Request["deleteList"].ToString().Trim();

            // A blank or whitespace-only list is rejected before the database is touched.
            if (deleteItems.Trim() == string.Empty)
            {
                json.Accumulate("state", -1);
                json.Accumulate("data", "抱歉 无效的参数！");
            }
            else 
            {
                try
                {
                    // Example: "a,b" yields two ids, while "a,,b" passes an empty string as the
                    // middle entry.
                    string[] deletelist = deleteItems.Split(',');

                    int delResult = bll.Delete(deletelist);

                    json.Accumulate("state", 1);
                    // data is the count returned by Delete, so state 1 is sent even when fewer
                    // rows than requested were removed.
                    json.Accumulate("data", delResult);
                }
                catch (Exception)
                {
                    json.Accumulate("state", -1);
                    json.Accumulate("data", "删除操作失败！是否存在关联信息！");
                }
            }
            Response.Write(json);
            Response.End();
        }
    }
}
