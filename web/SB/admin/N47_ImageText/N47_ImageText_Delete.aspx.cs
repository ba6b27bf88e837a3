/*
 * Deletes image-text records through the BLL and answers with a JSON object holding state (1 or
 * -1) and data. A deleteKey parameter removes one record and counts as success only when Delete
 * reports exactly one. Otherwise a comma-separated deleteList removes several records and returns
 * the count. Any exception is reported as a failure whose message asks whether related information
 * exists. With neither parameter nothing is written and the page renders normally.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Common;
using SB_BLL;
using SB_Model;
using Jayrock.Json;



public partial class SB_admin_N47_ImageText_N47_ImageText_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        #region 0.0 未登录返回
        SB_BLL.N47_User_BLL.AdminNotLoginBack();//检查用户是否登录
        #endregion

        if (Request["deleteKey"] != null)
        {
            N47_ImageText_BLL bll = new N47_ImageText_BLL();
            JsonObject jbo = new JsonObject();


            try
            {
                // Delete takes an array, so the single key is wrapped; a result of 0 or of more
                // than 1 both count as failure.
                bool flag = 1 == bll.Delete(new string[] { Request["deleteKey"].ToString() });
                if (flag)
                {
                    //删除成功
                    jbo.Accumulate("state", 1);
                    jbo.Accumulate("data", "已删除该项!");
                }
                else
                {
                    //删除失败
                    jbo.Accumulate("state", -1);
                    jbo.Accumulate("data", "删除操作失败！");
                }

            }
            catch (Exception)
            {
                //删除失败
                jbo.Accumulate("state", -1);
                jbo.Accumulate("data", " 删除操作失败！是否存在关联信息！");

            }
            Response.Write(jbo);
            Response.End();
             

        }
        else if (Request["deleteList"] != null)
        {


            N47_ImageText_BLL bll = new N47_ImageText_BLL();
            JsonObject jbo = new JsonObject();

            #region 1.0 参数验证
            string strDelete = Request["deleteList"].ToString().Trim();
            // A blank list is rejected here, since Split on an empty string would yield one empty
            // id.
            if (strDelete.Trim() == string.Empty)//参数为空的时候
            {
                //执行失败
                jbo.Accumulate("state", -1);
                jbo.Accumulate("data", "抱歉 无效的参数！");
            }
            #endregion
            else
            {
                try
                {
                    string[] ids = strDelete.Split(',');
                    int num = bll.Delete(ids);
                    jbo.Accumulate("state", 1);
                    // Success is reported whatever count Delete returns, including 0.
                    jbo.Accumulate("data", num);
                }
                catch (Exception)
                {
                    jbo.Accumulate("state", -1);
                    jbo.Accumulate("data", "删除操作失败！是否存在关联信息！");
                }
            }
            Response.Write(jbo);
            Response.End();
        }
    }






}
