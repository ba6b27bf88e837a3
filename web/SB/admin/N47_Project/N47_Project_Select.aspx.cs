/*
 * Passes the customer query value to the page through the public customer field, but only when
 * PageValidate.isGuid accepts it as a GUID; otherwise customer stays empty. Only login is checked,
 * and the value is read on first load only.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB_Common;
using SB_BLL;
using Jayrock.Json;

using System.Web.SessionState;
using System.Data.SqlClient;

public partial class SB_admin_N47_Project_N47_Project_Select : System.Web.UI.Page
{
    public string customer = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();

        if (!IsPostBack)
        {
            if (Request["customer"] != null)
            {
                // A value that isEmpty-checks to Guid.Empty is treated as invalid, and the early
                // return leaves customer empty.
                if (SB_Common.PageValidate.isGuid(Request["customer"].ToString()) == System.Guid.Empty)
                {
                    customer = string.Empty;
                    return;
                }

                customer = Request["customer"].ToString();
            }
        }
    }
}
