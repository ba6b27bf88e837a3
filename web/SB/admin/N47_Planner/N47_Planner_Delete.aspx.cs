/*
 * Deletes planner entries and answers with JSON of the form {state, data}, where state is 1 for
 * success and -1 for failure. A single "deleteKey" is checked first, then a comma-separated
 * "deleteList". If neither parameter is present, this code writes nothing. Any exception from the
 * delete becomes state -1, with a message asking whether related records exist.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using SB_BLL;
using SB_Model;
using SB_DBUtility;
using SB_Common;
using Jayrock.Json;

public partial class SB_admin_N47_Planner_N47_Planner_Delete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();


        if (Request["deleteKey"] != null)
        {
            N47_Planner_BLL bll = new N47_Planner_BLL();

            JsonObject Data = new JsonObject();
            try
            {
                // Success means the delete reported exactly one affected row; a key that matches
                // nothing gives 0 and the failure message.
                bool isOk = bll.Delete(new string[] { Request["deleteKey"].ToString() }) == 1;

                if (isOk)
                {
                    Data.Accumulate("state", 1);
                    Data.Accumulate("data", "已删除该项!");
                   
                }
                else
                {
                    Data.Accumulate("state", -1);
                    Data.Accumulate("data", "删除操作失败！");
                   
                }
            }
            catch (Exception)
            {
                Data.Accumulate("state", -1);
                Data.Accumulate("data", " 删除操作失败！是否存在关联信息！");
            }
            Response.Write(Data);
            Response.End();
            
        }
        else if (Request["deleteList"] != null)
        {
            N47_Planner_BLL bll = new N47_Planner_BLL();

            JsonObject Data = new JsonObject();

            String deleteList = Request["deleteList"].ToString().Trim();
            // A blank list is rejected before any delete runs.
            if (deleteList.Trim() == string.Empty)
            {
                Data.Accumulate("state", -1);
                Data.Accumulate("data", "抱歉 无效的参数！");
             
            }
            else
            {
                try
                {
                    // The ids are passed on as split, without trimming, so "a, b" sends " b" with
                    // its leading space.
                    string[] m_arrdeleteList = deleteList.Split(',');
                    int sum = bll.Delete(m_arrdeleteList);

                    Data.Accumulate("state", 1);
                    // Here data carries the affected-row count instead of a message. Any count,
                    // even 0, is reported with state 1.
                    Data.Accumulate("data", sum);
                }
                catch (Exception)
                {
                    Data.Accumulate("state", -1);
                    Data.Accumulate("data", "删除操作失败！是否存在关联信息！");
                }
            }
            Response.Write(Data);
            Response.End();
            
        }
    }
}
