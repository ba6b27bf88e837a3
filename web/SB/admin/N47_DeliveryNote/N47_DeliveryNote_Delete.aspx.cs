/*
 * Deletes delivery notes on request and answers with JSON holding a state of 1 or -1 and a data
 * field. A deleteKey deletes one note and is checked first; otherwise deleteList deletes several
 * comma-separated keys and returns how many were removed. Any exception from the BLL is reported
 * as state -1 with a message asking whether related records exist.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SB_Common;
using Jayrock.Json;
using SB_BLL;
public partial class SB_admin_N47_DeliveryNote_N47_DeliveryNote_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();//判断是否登录
        if (Request["deleteKey"] != null)
        {
            N47_DeliveryNote_BLL bll = new N47_DeliveryNote_BLL();
            JsonObject jsonRes = new JsonObject();
            try
            {
                // Success requires exactly one deleted row; a result of 0 means no note matched
                // the key and is reported as failure.
                if (bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1)
                {
                    jsonRes.Accumulate("state", 1);
                    jsonRes.Accumulate("data", "已删除该项!");
                }
                else
                {
                    jsonRes.Accumulate("state", -1);
                    jsonRes.Accumulate("data", "删除操作失败！");
                }
            }
            catch (Exception)
            {
                jsonRes.Accumulate("state", -1);
                jsonRes.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }
            Response.Write(jsonRes);
            Response.End();
        }
        else if (Request["deleteList"] != null)
        {
            N47_DeliveryNote_BLL bll = new N47_DeliveryNote_BLL();
            JsonObject jsonRes = new JsonObject();
            // The list is trimmed, so a value of only whitespace counts as empty and is rejected
            // before any delete.
            string list = Request["deleteList"].ToString().Trim();
            if (list.Trim() == string.Empty)
            {
                jsonRes.Accumulate("state", -1);
                jsonRes.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {
                try
                {
                    // Split keeps empty entries, so "a,,b" passes three keys, one of them empty,
                    // to Delete.
                    String[] ids = list.Split(',');
                    int count = bll.Delete(ids);
                    jsonRes.Accumulate("state", 1);
                    // Here data is the count Delete returned, so a number smaller than the keys
                    // sent means some were not deleted, still with state 1.
                    jsonRes.Accumulate("data",  count);
                }
                catch (Exception)
                {
                    jsonRes.Accumulate("state", -1);
                    jsonRes.Accumulate("data", "删除操作失败！是否存在关联信息！");
                }
            }
            Response.Write(jsonRes);
            Response.End();
        }
    }
}
