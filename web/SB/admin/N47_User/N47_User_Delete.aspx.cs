/*
 * Answers admin delete requests with a JSON object whose "state" is 1 or -1 and whose "data" holds
 * a message or a count. After the login check, a "deleteKey" parameter deletes one record and a
 * "deleteList" parameter deletes a comma-separated set. Each branch writes the JSON and ends the
 * response; when neither parameter is present, the page writes nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Model;
using SB_BLL;
using System.Net.Cache;
using Jayrock.Json;
public partial class SB_admin_N47_User_N47_User_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        //单项删除
        if (Request["deleteKey"] != null)
        {
            N47_User_BLL bll = new N47_User_BLL();
            JsonObject jo = new JsonObject();
            try
            {
                // Delete takes an array and returns a count, so success means exactly one row; a
                // key that matches nothing returns 0 and reports failure.
                bool ok = bll.Delete(new string[] { Request["deleteKey"].ToString() })==1;
                if (ok)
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
                // Any exception from the delete lands here, and its message asks whether related
                // records exist.
                jo.Accumulate("state", -1);
                jo.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }
            Response.Write(jo);
            // Ending the response keeps any page markup from following the JSON.
            Response.End();
        }
        else if(Request["deleteList"] != null)
        {
            N47_User_BLL bll = new N47_User_BLL();
            JsonObject jo = new JsonObject();
            string ids = Request["deleteList"].ToString().Trim();
            // A list that is empty or only whitespace is rejected before any delete is tried.
            if (ids.Trim() == string.Empty)
            {
                jo.Accumulate("state", -1);
                jo.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {

                //批量删除
                try
                {
                    // "a,b" gives two ids, while "a," gives "a" and an empty entry, which is
                    // passed on unchanged.
                    string[] idsArray = ids.Split(',');
                    int deleteok=bll.Delete(idsArray);
                    jo.Accumulate("state", 1);
                    // The count comes back as is, so a list with ids that match nothing reports
                    // fewer deletions than ids sent.
                    jo.Accumulate("data", deleteok);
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
