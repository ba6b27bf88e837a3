/*
 * Deletes dispatch records for admin requests and reports the outcome as JSON, with a state of 1
 * or -1 and a data message. A deleteKey value removes one record and counts as success only when
 * exactly one row is affected. Otherwise a comma-separated deleteList removes several records and
 * returns the count. When neither value is sent, nothing is written.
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

public partial class SB_admin_N47_Dispatch_N47_Dispatch_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        //删除1
        if (Request["deleteKey"] != null)
        {
            N47_Dispatch_BLL bll = new N47_Dispatch_BLL();
            JsonObject json = new JsonObject();

            // Any exception, such as one from related records that still point at this dispatch,
            // is turned into a failure message instead of an error page.
            try
            {
                bool result = bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1;

                if (result)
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
            catch (System.Exception ex)
            {
                json.Accumulate("state", -1);
                json.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }

            Response.Write(json);
            Response.End();


        }
        //删除多项
        else if (Request["deleteList"] != null)
        {
            N47_Dispatch_BLL bll = new N47_Dispatch_BLL();
            JsonObject json = new JsonObject();
            string deletelist = Request["deleteList"].ToString().Trim();
            // An empty or blank list is rejected before any delete is tried.
            if (deletelist.Trim() == string.Empty)
            {
                json.Accumulate("state", -1);
                json.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {
                try
                {
                    // Ids are split on commas only, so "a,b" yields two ids and a trailing comma
                    // yields an empty one. The reply carries however many rows the business layer
                    // reports, which may be fewer than the ids sent.
                    string[] ids = deletelist.Split(',');
                    int n = bll.Delete(ids);
                    json.Accumulate("state", 1);
                    json.Accumulate("data", n);
                }
                catch (System.Exception ex)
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
