/*
 * Shows the admin home page's menu entries according to the user's rights. Admins get the backup,
 * customer, project, user, statistics, pricing, delivery note and print form entries; other users
 * get only project and litJD. Users with the SYS role also get print form, delivery note and
 * customer, whatever their admin flag.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SB_Common;
using SB_BLL;
using SB_Model;
using SB_DAL;
using Jayrock.Json;

public partial class SB_admin_index_index : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
        N47_User_BLL.AdminNotLoginBack();
        
        N47_User_BLL userBll = new N47_User_BLL();
        N47_User_Model userModel = userBll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        if (userModel.u_isAdmin)
        {
            litBackup.Visible = true;
            litCustomer.Visible = true;
            litProject.Visible = true;
            litUser.Visible = true;
            litMonthStatistics.Visible = true;
            litProjectPrice.Visible = true;
            litDeliveryNote.Visible = true;
            litPrintForm.Visible = true;
            litUserWorkStatistics.Visible = true;
        }
        else
        {
            litProject.Visible = true;
            litJD.Visible = true;
        }

        // Visibility is only ever set to true in this method, so this block adds entries to
        // whichever branch ran above.
        if (userModel.u_role == (int)N47_User_Role.SYS)
        {
            litPrintForm.Visible = true;
            litDeliveryNote.Visible = true;
            litCustomer.Visible = true;
        }
            
       
    }
}
