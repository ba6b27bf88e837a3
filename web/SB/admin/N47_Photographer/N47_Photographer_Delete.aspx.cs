/*
 * Deletes photographer records on request and answers with a JSON object holding state (1 or -1)
 * and data, after requiring an admin login. A deleteKey value removes one record; a deleteList
 * value removes a comma-separated set. Each branch ends the response, so when deleteKey is present
 * the batch branch is not reached.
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

public partial class SB_admin_N47_Photographer_N47_Photographer_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        #region 单一删除
        if (Request["deleteKey"] != null)
        {
            N47_Photographer_BLL bll = new N47_Photographer_BLL();
            JsonObject rq = new JsonObject();
            try
            {
                #region 主体
                // Success needs exactly one affected row; zero rows falls through to the failure
                // message.
                if (bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1)
                {
                    rq.Accumulate("state", 1);
                    rq.Accumulate("data", "已删除该项!");
                }
                else
                {
                    rq.Accumulate("state", -1);
                    rq.Accumulate("data", "删除操作失败！");
                }
                #endregion
            }
            catch (Exception)
            {
                // Any exception from the delete becomes state -1, with a message asking whether
                // related records exist.
                rq.Accumulate("state", -1);
                rq.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }
            Response.Write(rq);
            Response.End();
        }
        #endregion

        #region 批量删除
        if (Request["deleteList"] != null)
        {
            N47_Photographer_BLL bll = new N47_Photographer_BLL();
            JsonObject rq = new JsonObject();
            string deleteItems = Request["deleteList"].ToString().Trim();
            if (deleteItems.Trim() == string.Empty)
            {
                rq.Accumulate("state", -1);
                rq.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {
                try
                {
                    #region 主体
                    // Split keeps empty entries, so "a,,b" passes three keys with an empty middle
                    // one.
                    string[] keyList = deleteItems.Split(',');
                    int row = bll.Delete(keyList);
                    rq.Accumulate("state", 1);
                    // data holds the affected row count and is reported with state 1 even when it
                    // is 0.
                    rq.Accumulate("data", row);
                    #endregion

                }
                catch (Exception)
                {
                    rq.Accumulate("state", -1);
                    rq.Accumulate("data", "删除操作失败！是否存在关联信息！");
                }
            }
            Response.Write(rq);
            Response.End();
        }
        #endregion
    }
}
