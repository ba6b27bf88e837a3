/*
 * Handles a request that changes an administrator's login name and password, and answers with a
 * JSON object whose state is 1 on success or -1 with a msg on failure. bll.Login checks the old
 * name and password, isExist checks that the new name is free, and Update saves the record with a
 * hashed password. Nothing is written when a required field is missing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SB_Model;
using SB_DAL;
using SB_BLL;
using SB_Common;
using Jayrock.Json;

public partial class SB_admin_index_UpdatePassword : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        N47_User_BLL.AdminNotLoginBack();

        N47_User_BLL bll = new N47_User_BLL();

        object oldName = Request["oldName"];
        object oldPassword = Request["oldPassword"];
        object newName = Request["newName"];
        object newPassword = Request["newPassword"];
        object newPasswordTow = Request["newPasswordTow"];
        if (oldName != null && oldPassword != null && newPassword != null
            && newPasswordTow != null)
        {
            N47_User_Model model = bll.Login(oldName.ToString(), oldPassword.ToString());
            JsonObject json = new JsonObject();
            
            //验证原来的用户名和密码是否正确
            if (model != null)
            {

                //验证修改的用户名称是否已经存在
                if (model.u_user != newName.ToString() && bll.isExist(N47_User_DAL.u_user, newName.ToString()))
                {
                    // Response.End ends the request here, so the update below is never reached
                    // when the name is taken.
                    json.Accumulate("state", -1);
                    json.Accumulate("msg", "新用户名称已存在请重新填写！");
                    Response.Write(json);
                    Response.End();
                }

                //更新管理员密码
                model.u_user = newName.ToString();
                // Only the hash from EncryptString.HashPassword is stored, never the plain new
                // password.
                model.u_pass = EncryptString.HashPassword(newPassword.ToString());
                bool reVal = bll.Update(model);
                if (reVal)
                {
                    json.Accumulate("state", 1);
                }
                else
                {
                    json.Accumulate("state", -1);
                    json.Accumulate("msg", "用户密码修改失败！");
                }
            }
            else
            {
                json.Accumulate("state", -1);
                json.Accumulate("msg", "用户名或密码错误！");
            }

            Response.Write(json);
            Response.End();
        }


    }
}
