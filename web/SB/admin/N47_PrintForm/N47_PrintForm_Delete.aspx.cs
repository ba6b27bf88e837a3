/*
 * Answers AJAX-style delete requests for print-form records with a JSON object holding a state (1
 * for success, -1 for failure) and a data message or count. A deleteKey parameter removes one
 * record, and a deleteList parameter removes several comma-separated keys. The admin login check
 * runs first. Each branch writes its JSON and ends the response, so no page markup follows it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_BLL;
using SB_Common;
using Jayrock.Json;

public partial class SB_admin_N47_PrintForm_N47_PrintForm_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (Request["deleteKey"] != null)
        {
            N47_PrintForm_BLL bll = new N47_PrintForm_BLL();

            JsonObject result = new JsonObject();
            try
            {
                // The single key is wrapped in a one-element array, and success means Delete
                // returned exactly 1, so any other count counts as failure.
                bool isSucceed = bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1;
                if (isSucceed)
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
            // The return stops the deleteList branch from running after a single-key delete.
            return;
        }
        #region 请求列表删除操作
        if (Request["deleteList"] != null)
        {
            N47_PrintForm_BLL bll = new N47_PrintForm_BLL();

            JsonObject result = new JsonObject();
            string deleteKeyList = Request["deleteList"].ToString().Trim();
            if (deleteKeyList.Trim() == string.Empty)
            {
                result.Accumulate("state", -1);
                result.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {
                try
                {
                    // For "k1,k2" this passes two keys, and the data field returns whatever count
                    // Delete gives back.
                    string[] list = deleteKeyList.Split(',');
                    int count = bll.Delete(list);
                    result.Accumulate("state", 1);
                    result.Accumulate("data", count);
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
        #endregion
    }
   


}
