/*
 * Deletes work schedules and answers with JSON holding `state` (1 or -1) and `data`, but only for
 * admin users. A single `deleteKey` counts as success only when exactly one row is removed. A
 * comma-separated `deleteList` reports the number of rows removed. Any exception during deletion
 * becomes state -1 with a message asking whether related records exist.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Jayrock.Json; 

public partial class SB_admin_N47_WorkSchedule_N47_WorkSchedule_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        SB_BLL.N47_User_BLL.AdminNotLoginBack();
        // Non-admins get a text message, and Response.End stops the page before any deletion runs.
        if (!new SB_BLL.N47_User_BLL().GetModel(new Guid(SB_BLL.N47_User_BLL.getUser(SB_BLL.N47_User_BLL.Admin))).u_isAdmin)
        {
            Response.Write("你无权访问该页面！");
            Response.End();
        }

        if (Request["deleteKey"] != null)
        {
            //若传删除主键参数则删除指定数据
            SB_BLL.N47_WorkSchedule_BLL bll = new SB_BLL.N47_WorkSchedule_BLL();
            JsonObject result = new JsonObject();
            try
            {
                // The single key is passed as a one-element array; a return of 0 or more than 1 is
                // reported as a failure.
                bool flg = (bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1);
                if (flg)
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
            //欲删除的列表
            SB_BLL.N47_WorkSchedule_BLL bll = new SB_BLL.N47_WorkSchedule_BLL();

            JsonObject result = new JsonObject();

            //判断是否有指定的参数
            string deleteItems = Request["deleteList"].ToString().Trim();
            // `deleteItems` is already trimmed, so an empty or whitespace-only list is rejected
            // here.
            if (deleteItems.Trim() == string.Empty)
            {
                result.Accumulate("state", -1);
                result.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {
                try
                {
                    // The list is split on commas with no trimming of each item; for example,
                    // "a,b" yields the keys "a" and "b".
                    string[] items = deleteItems.Split(',');
                    int rows = bll.Delete(items);
                    result.Accumulate("state", 1);
                    // On success `data` is the row count returned by Delete, not a message.
                    result.Accumulate("data", rows);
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
