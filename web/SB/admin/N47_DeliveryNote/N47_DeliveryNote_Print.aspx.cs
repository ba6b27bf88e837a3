/*
 * Renders a printable delivery note and accepts a logo upload. Every request loads the logged-in
 * user. On the first load the note named by id is read, and its customer name, creator name,
 * number, date and address are filled in. Its detail lines are bound to rptItem, and their
 * dnd_sumPrice values are summed into a total shown as a number and in RMB words. The upload
 * handler saves a checked .gif as the logo.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SB_Common;
using SB_BLL;
using SB_DAL;
using SB_Model;
using System.IO;

public partial class SB_admin_N47_DeliveryNote_N47_DeliveryNote_Print : System.Web.UI.Page
{
    private N47_User_Model userModel;
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();//判断是否登录
        N47_User_BLL user_bll = new N47_User_BLL();
        // Loaded before the IsPostBack check so the user is known on every request; it decides
        // whether Panel is shown.
        userModel = user_bll.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        if (!IsPostBack)
        {
            N47_DeliveryNote_BLL DeliveryNote_bll = new N47_DeliveryNote_BLL();
            N47_DeliveryNote_Model deliveryNote_model = DeliveryNote_bll.GetModel(new Guid(Request["id"].ToString()));
            // A missing note ends the request with an empty response, so nothing below runs for
            // it.
            if (deliveryNote_model == null)
            {
                Response.Write("");
                Response.End();
            }

            N47_Customer_BLL customer_bll = new N47_Customer_BLL();
            N47_Customer_Model customer_Model= customer_bll.GetModel(deliveryNote_model.dn_customer);
            litdn_receiving.Text = customer_Model.c_name;
            litdn_delivery.Text = (deliveryNote_model.dn_delivery!=null)?deliveryNote_model.dn_delivery.ToString():string.Empty;
            // The creator's name is shown only when dn_uid is set and the user still exists;
            // otherwise litdn_uid keeps its markup value.
            if(deliveryNote_model.dn_uid!=Guid.Empty)
            {
                N47_User_BLL user_Bll = new N47_User_BLL();
                N47_User_Model user_Model = user_Bll.GetModel(deliveryNote_model.dn_uid);
                if(user_Model!=null)
                {
                    this.litdn_uid.Text = user_Model.u_name;
                }
            }

            litdn_number.Text = (deliveryNote_model.dn_number != null) ? deliveryNote_model.dn_number.ToString() : string.Empty;
            litdn_date.Text = deliveryNote_model.dn_date.ToString("yyyy-MM-dd HH:mm");

            // Panel is shown only to users whose u_isAdmin flag is set.
            if (userModel.u_isAdmin)
            {
                Panel.Visible = true;
            }

            N47_DeliveryNoteDetails_BLL noteDetails_Bll = new N47_DeliveryNoteDetails_BLL();
            DataTable dt = noteDetails_Bll.DeliveryNoteDetails(deliveryNote_model.dn_id);
            decimal totalPrice = 0m;
            foreach (DataRow dr in dt.Rows)
            {
                // Each line's dnd_sumPrice is parsed from its string form; lines of 120.50 and
                // 79.50 give a total of 200.00.
                totalPrice+=Convert.ToDecimal(dr["dnd_sumPrice"].ToString());

            }
            // Format "n" adds group separators and two decimals, so 1234.5 prints as 1,234.50
            // under an English culture.
            litdn_totalPrice.Text = totalPrice.ToString("n");
            litdn_address.Text = deliveryNote_model.dn_address;

            //人民币金额大写;
            RMBCapitalization rmb = new RMBCapitalization();
            litRMB.Text = rmb.RMBAmount(Convert.ToDouble(totalPrice));



            rptItem.DataSource = dt;
            rptItem.DataBind();
        }
    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        if (FileUpload.HasFile)
        {
            //后缀名
            string _Extension = Path.GetExtension(FileUpload.FileName);
            // The extension is compared case-insensitively, so LOGO.GIF passes; other types are
            // refused before the content check.
            if (_Extension.ToLower() != ".gif")
            {
                StaticOper.MessagePop(this, "请上传.gif类型图片！");
                return;
            }
            //是否有效图
            if (!ImageOper.IsImage(FileUpload.PostedFile.InputStream))
            {
                StaticOper.MessagePop(this, "无效的图片！");
                return;
            }
            //保存文件
            string _Path = Server.MapPath("~/CALDATO/admin/N47_DeliveryNote/logo.gif");
            FileUpload.SaveAs(_Path);
        }

    }

}
