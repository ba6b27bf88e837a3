/*
 * Handles delete requests for projects and answers each one with a JSON object that has a state
 * and a data member. Page_Load first requires a logged-in admin user whose model has u_isAdmin
 * set. It then branches on the deleteKey parameter, which carries one id, or deleteList, which
 * carries comma-separated ids. In both cases it passes an array of id strings to
 * N47_Project_BLL.Delete. State 1 means success and -1 means failure; for a list, data carries the
 * count that Delete returned.
 */
using System;
using Jayrock.Json;
using SB_Common;
using SB_BLL;

using System.Web.SessionState;

public partial class SB_admin_N47_Project_N47_Project_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        // Users who are not admins get a plain-text refusal, and Response.End stops the request so
        // neither delete branch runs.
        if (!new N47_User_BLL().GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin))).u_isAdmin)
        {
            Response.Write("你无权访问该页面！");
            Response.End();
        }

        if (Request["deleteKey"] != null)
        {
            N47_Project_BLL projectBLL = new N47_Project_BLL();
            JsonObject jo = new JsonObject();

            try
            {
                // Delete takes an array and returns a count, so a single key counts as deleted
                // only when the count is exactly 1. A result of 0 goes to the failure branch.
                bool isSucceed = (projectBLL.Delete(new string[] { Request["deleteKey"].ToString() }) == 1);
                if (isSucceed)
                {
                    jo.Accumulate("state", 1);
                    jo.Accumulate("data", "已删除该项!");
                }
                else
                {
                    jo.Accumulate("state", -1);
                    jo.Accumulate("data", "删除操作失败！");
                }
            }
            catch (Exception)
            {
                // Any exception from Delete is reported as a failure whose message asks whether
                // related records still exist.
                jo.Accumulate("state", -1);
                jo.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }
            Response.Write(jo);
            Response.End();

        }
        else if (Request["deleteList"] != null)
        {
            N47_Project_BLL projectBLL = new N47_Project_BLL();

            JsonObject jo = new JsonObject();
            string idStr = Request["deleteList"].ToString().Trim();

            if (idStr.Trim() == string.Empty)
            {
                jo.Accumulate("state", -1);
                jo.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {
                try
                {
                    // The ids are not checked one by one: "a,b" gives two ids, and the empty entry
                    // in "a,,b" is passed on as it is.
                    string[] idArr = idStr.Split(',');
                    int count = projectBLL.Delete(idArr);

                    jo.Accumulate("state", 1);
                    // On success, data holds the number Delete returned rather than a message,
                    // unlike the single-key branch.
                    jo.Accumulate("data", count);
                }
                catch (Exception)
                {
                    jo.Accumulate("state", -1);
                    jo.Accumulate("data", "删除操作失败！是否存在关联信息！");
                }
            }
            Response.Write(jo);
            Response.End();
        }


    }
}
