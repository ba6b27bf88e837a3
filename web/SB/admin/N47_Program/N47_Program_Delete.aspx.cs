/*
 * Handles delete requests for program records and answers with a JSON object holding a state (1 on
 * success, -1 on failure) and a data field. A single key in deleteKey, or a comma-separated list
 * in deleteList, is passed to N47_Program_BLL.Delete as a string array. deleteKey is checked first
 * and wins if both are sent. After the JSON is written the response is ended, so no page markup
 * follows; a request with neither parameter renders the page normally.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB_BLL;
using Jayrock.Json;

public class SB_admin_N47_Program_N47_Program_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check runs before any request parameter is read.
        N47_User_BLL.AdminNotLoginBack();

        if (Request["deleteKey"] != null)
        {
            N47_Program_BLL bll = new N47_Program_BLL();

            JsonObject result = new JsonObject();

            try
            {
                // A single-key delete counts as success only when Delete reports exactly one row;
                // 0 or any other count gives the failure message.
                bool ret = bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1;

                if (ret)
                {
                    result.Accumulate("state", 1);
                    result.Accumulate("data", "已删除该项!");
                }
                else
                {
                    result.Accumulate("state", -1);
                    result.Accumulate("data", "删除操作失败！");
                }
            }
            catch (Exception)
            {
                result.Accumulate("state", -1);
                result.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }

            Response.Write(result);
            Response.End();
        }
        else if (Request["deleteList"] != null)
        {
            N47_Program_BLL bll = new N47_Program_BLL();

            JsonObject result = new JsonObject();
            string deleteIDs = Request["deleteList"].ToString().Trim();

            // A blank or whitespace-only list is rejected before splitting.
            if (deleteIDs.Trim() == string.Empty)
            {
                result.Accumulate("state", -1);
                result.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {
                try
                {
                    // Split keeps empty entries, so "a,,b" gives three items including an empty
                    // one, and all are passed to Delete.
                    string[] ds = deleteIDs.Split(',');

                    int ret = bll.Delete(ds);//接收返回值

                    //构造返回结果
                    result.Accumulate("state", 1);
                    // Here data carries the count returned by Delete rather than a message, and
                    // state is 1 even when that count is 0.
                    result.Accumulate("data", ret);
                }
                catch (Exception)
                {
                    result.Accumulate("state", -1);
                    result.Accumulate("data", "删除操作失败！是否存在关联信息！");
                }
            }

            Response.Write(result);
            Response.End();
        }
    }

}
