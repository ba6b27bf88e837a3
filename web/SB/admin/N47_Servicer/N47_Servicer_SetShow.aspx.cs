using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SB_BLL;
using SB_Model;
using Jayrock.Json;

public partial class SB_admin_N47_Servicer_N47_Servicer_SetShow : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //验证登录
        N47_User_BLL.AdminNotLoginBack();

        if (Request["id"] != null && Request["show"] != null && Request["column"] != null)
        {
            JsonObject json = new JsonObject();
            bool show = (Request["show"].ToString() == "true");
            string column = Request["column"].ToString();
            N47_Servicer_Model Model;

            //实际添加
            N47_Servicer_BLL bll = new N47_Servicer_BLL();
            Model = bll.GetModel(new Guid(Request["id"].ToString()));
            if (column == "s_complete")
            {
                Model.s_complete = show;
                if (show)
                {
                    Model.s_completeDate = DateTime.Now;
                    Model.s_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:00:00"));
                }
                else
                {
                    Model.s_completeDate = DateTime.MinValue;
                    Model.s_date = DateTime.MinValue;
                }
            }
            bool result = bll.Update(Model);
            if (result)
            {
                json.Accumulate("state", 1);
                json.Accumulate("data", "已保存设置！");
            }
            else
            {
                json.Accumulate("state", -1);
                json.Accumulate("data", "保存设置失败！");
            }
            Response.Write(json);
            Response.End();
        }
    }
}
