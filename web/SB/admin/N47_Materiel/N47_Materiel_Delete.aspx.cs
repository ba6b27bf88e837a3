/*
 * Deletes material records for a logged-in admin, either one record named by deleteKey or several
 * named by a comma-separated deleteList, and answers with a JSON object holding a state of 1 or -1
 * plus a message or count. The single-key branch ends the response and returns, so when both
 * values are sent only deleteKey is used; when neither is sent, nothing is written.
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
public partial class SB_admin_N47_Materiel_N47_Materiel_Delete : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {
        //验证是否登录
        N47_User_BLL.AdminNotLoginBack();



        #region 删除当前项
        if (Request["deleteKey"] != null)
        {

            N47_Materiel_BLL bll = new N47_Materiel_BLL();
            JsonObject returnRes = new JsonObject();
            try
            {
                // Success needs exactly one affected record; a return of zero, such as for an id
                // that matches nothing, is reported as a failure.
                bool isSuccess = bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1;
                if (isSuccess)
                {
                    returnRes.Accumulate("state", 1);
                    returnRes.Accumulate("data", "已删除该项!");
                }
                else
                {
                    returnRes.Accumulate("state", -1);
                    returnRes.Accumulate("data", "删除操作失败！");
                }
            }
            catch (Exception)
            {//当存在外键的时候 返回错误
                returnRes.Accumulate("state", -1);
                returnRes.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }

            //默认返回页面
            Response.Write(returnRes);
            Response.End();
            return;
        }
        #endregion

        #region 删除多项
        if (Request["deleteList"] != null)
        {

            N47_Materiel_BLL bll = new N47_Materiel_BLL();
            JsonObject returnRes = new JsonObject();
            string deleteItems = Request["deleteList"].ToString().Trim();
            int ret;
            // Blank input is turned away before splitting, so Delete is not called with an empty
            // list from this branch.
            if (deleteItems.Trim() == string.Empty)
            {
                returnRes.Accumulate("state", -1);
                returnRes.Accumulate("data", "抱歉 无效的参数！");
            }
            else
            {
                try
                {
                    // Items are split on commas without trimming, so a list written as "a, b"
                    // passes " b" with its leading space.
                    string[] delList = deleteItems.Split(',');
                    ret = bll.Delete(delList);
                    // State 1 here only means no exception was thrown; data holds the count Delete
                    // returned, which the client has to compare with the number of ids it sent.
                    returnRes.Accumulate("state", 1);
                    returnRes.Accumulate("data", ret);
                }
                catch (Exception)
                {//当存在外键的时候 返回错误
                    returnRes.Accumulate("state", -1);
                    returnRes.Accumulate("data", "删除操作失败！是否存在关联信息！");
                }
            }
            //默认返回页面
            Response.Write(returnRes);
            Response.End();
        }
        #endregion
    }


}
