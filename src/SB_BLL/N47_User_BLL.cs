/*
 * Business logic for user records. Instance methods pass queries through the single N47_User_DAL
 * held in service, hash passwords before they are stored and check hashes at login, and turn
 * returned DataRows into N47_User_Model objects through DataRowToModel. Static helpers track the
 * administrator session in the cookie named by Admin, and answer with script that moves the
 * browser elsewhere. They use HttpContext.Current, so they only work inside a web request. back
 * ends the response, so any code after a call to it in the same request does not run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using SB_Model;
using SB_DAL;
using SB_Common;
using SB_DBUtility;

namespace SB_BLL
{
    /// <summary>
    /// N47_User_BLL 的摘要说明
    /// </summary>
    /// 
    public class N47_User_BLL
    {

        /// <summary>
        /// Every data method of this instance uses this one DAL object.
        /// </summary>
        readonly N47_User_DAL service = new N47_User_DAL();


        public static readonly Guid superAdmin = new Guid("9362790C-724C-440C-815D-68004AAB9FA6");
       
        /// <summary>
        /// Cookie name read by isAdminLogin and cleared by AdminExit. It is public and not
        /// readonly, so assigning it changes which cookie both of them use.
        /// </summary>
        public static string Admin = "SB_Admin";

        #region 方法封装

        /// <summary>
        /// 获取参数
        /// </summary>
        public SqlParameter GetParam(string ColumnName, object value)
        {
            return service.GetParam(ColumnName, value);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(N47_User_Model model)
        {
            //对密码进行加盐哈希
            model.u_pass = EncryptString.HashPassword(model.u_pass);

            // The null second argument is passed to the DAL as given, as it is in Update.
            return service.Add(model, null);
        }


        /// <summary>
        /// 分页查询数据
        /// </summary>
        /// <param name="pageindex">当前页数</param>
        /// <param name="pagesize">页大小</param>
        public DataTable PageingQuery(int pageindex, int pagesize, MyQuery query, out int count)
        {
            return service.PageingQuery(pageindex, pagesize, query, out count);
        }


        /// <summary>
        /// 更新数据
        /// </summary>
        public bool Update(N47_User_Model model)
        {
            return service.Update(model, null);
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keys">主键封装非数据库类型</param>
        public int Delete(params string[] keys)
        {

            //判断是批删除还是单条删除
            if (keys.Length == 1)
            {
                // A single key must be GUID text, because new Guid throws FormatException
                // otherwise. A bool result of true or false becomes a count of 1 or 0.
                if (service.DeleteItem(new Guid(keys[0])))
                    return 1;
                else
                    return 0;
            }
            else
            {
                // Two or more keys, and also zero keys, go to DeleteList as unparsed strings, and
                // its count is returned.
                return service.DeleteList(keys);
            }
        }




        /// <summary>
        /// 判断改数据库是否存在
        /// </summary>
        public bool isExist(string columnName, object value)
        {
            // The column name is formatted into the SQL text and the value goes in as a parameter.
            // For example, "u_user" becomes "u_user = @u_user".
            return service.isExist(
                            string.Format("{0} = @{0}", columnName),
                            new SqlParameter[] { GetParam(columnName, value) }
                            );
        }

        /// <summary>
        /// 依据条件获取所查询条件
        /// </summary>
        /// <returns></returns>
        public DataTable QueryData(MyQuery query)
        {
            return service.QueryData(query);
        }


        /// <summary>
        /// 返回单个主键的Model
        /// </summary>
        public N47_User_Model GetModel(Guid key)
        {
            DataTable table = service.GetWhereData(
                string.Format("{0}=@{0}", N47_User_DAL.u_id),
                GetParam(N47_User_DAL.u_id, key));
            // Exactly one row maps to a model. No rows gives null, and more than one row throws,
            // since the key should be unique.
            if (table.Rows.Count == 1)
            {
                return DataRowToModel(table.Rows[0]);
            }
            else if (table.Rows.Count > 1)
            {
                throw new Exception("主键查询出现多个结果数据库设计有误！");
            }
            return null;
        }


        /// <summary>
        /// 强数据表数据模型化
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public N47_User_Model DataRowToModel(DataRow row)
        {
            N47_User_Model model = new N47_User_Model();
            if (row != null)
            {



                // A blank cell leaves the model's default value in place. Non-blank cells are
                // parsed, so text that is not valid for the type throws here or in the int and
                // DateTime parses below.
                if (row["u_id"].ToString() != "")
                {
                    model.u_id = new Guid(row["u_id"].ToString());
                }
                model.u_name = row["u_name"].ToString();
                model.u_sex = row["u_sex"].ToString();
                model.u_user = row["u_user"].ToString();
                model.u_pass = row["u_pass"].ToString();
                if (row["u_isLogin"].ToString() != "")
                {
                    // The value counts as true for "1" or for "true" in any letter case. Any other
                    // non-blank value, such as "0" or "False", gives false.
                    if ((row["u_isLogin"].ToString() == "1") || (row["u_isLogin"].ToString().ToLower() == "true"))
                    {
                        model.u_isLogin = true;
                    }
                    else
                    {
                        model.u_isLogin = false;
                    }
                }
                if (row["u_isAdmin"].ToString() != "")
                {
                    if ((row["u_isAdmin"].ToString() == "1") || (row["u_isAdmin"].ToString().ToLower() == "true"))
                    {
                        model.u_isAdmin = true;
                    }
                    else
                    {
                        model.u_isAdmin = false;
                    }
                }
                if (row["u_index"].ToString() != "")
                {
                    model.u_index = int.Parse(row["u_index"].ToString());
                }
                if (row["u_cdate"].ToString() != "")
                {
                    model.u_cdate = DateTime.Parse(row["u_cdate"].ToString());
                }
                if (row["u_role"].ToString() != "")
                {
                    model.u_role = int.Parse(row["u_role"].ToString());
                }
                model.u_pys = row["u_pys"].ToString();
                model.u_note = row["u_note"].ToString();
                return model;
            }
            return null;
        }

        /// <summary>
        /// 将数据集模型化
        /// </summary>
        public List<N47_User_Model> DataTableToList(DataTable dt)
        {
            List<N47_User_Model> modelist = new List<N47_User_Model>();

            // An empty table returns null, not an empty list, so callers must check for null.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            foreach (DataRow row in dt.Rows)
            {
                modelist.Add(DataRowToModel(row));
            }
            return modelist;
        }

        /// <summary>
        /// 判断管理员是否退出了
        /// </summary>
        /// <returns>登录返回true 未登录返回false</returns>
        public static bool AdminNotLoginBack()
        {
            // When no admin is logged in, back shows a confirm prompt and then ends the response.
            // The false below is reached only if back returns.
            if (!isAdminLogin())
            {
                back(StaticOper.ResolveUrl("~/SB/login/SysLogin.aspx"), true, "你还未登录或登录已超时！");
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断账户是否成功登工作站
        /// </summary>
        public static bool isAdminLogin()
        {
            string value = CookieEncrypt.GetEncryptedCookieValue(Admin);
            // Both a null and an empty decrypted value mean that no admin is logged in.
            return value != null && value != "";
        }



        /// <summary>
        /// 管理员退出了
        /// </summary>
        public static void AdminExit()
        {
            System.Web.HttpContext.Current.Response.Cookies[Admin].Value = "";
            // Setting an expiry date in the past makes the browser drop the cookie, and the value
            // is cleared as well.
            System.Web.HttpContext.Current.Response.Cookies[Admin].Expires = System.DateTime.Now.AddDays(-1);

            // With confirm set to false there is no prompt, and the top frame goes straight to the
            // login page.
            back(StaticOper.ResolveUrl("~/SB/login/SysLogin.aspx"), false, "");
        }

        /// <summary>
        /// 获取当前登录用户
        /// </summary>
        public static string getUser(string key)
        {
            return CookieEncrypt.GetEncryptedCookieValue(key);
        }

        /// <summary>
        /// 用于弹出提示框
        /// </summary>
        /// <param name="url">转到</param>
        /// <param name="message">提示信息</param>
        public static void back(string url, bool confirm, string message)
        {
            string str;
            if (confirm)
            {
                // The "！" character is added to the end of the message. OK sends the top frame to
                // url, while Cancel sends only the current frame to the same url.
                str = "<Script Language='JavaScript'>if ( window.confirm('" + message + "！')) { top.location.href='" +
                    url + "' }else{ location.href='" + url + "' } </script>";
            }
            else
            {
                str = "<Script Language='JavaScript'>top.location.href='" + url + "'</script>";
            }
            System.Web.HttpContext.Current.Response.Write(str);
            // Ending the response stops further processing of the page once the script has been
            // written.
            System.Web.HttpContext.Current.Response.End();
        }
        #endregion






        /// <summary>
        /// 登录系统
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public N47_User_Model Login(string username, string password)
        {
            // All rows whose u_user equals username are fetched, because the password can only be
            // checked against each stored hash, not in the query.
            DataTable dt = service.GetWhereData(
               string.Format("{0} = @{0}",
               N47_User_DAL.u_user),
               GetParam(N47_User_DAL.u_user, username));

            //注意这里对密码进行的哈希校验
            foreach (DataRow row in dt.Rows)
            {
                // The first row whose hash matches the password is returned. If no row matches, or
                // the table is empty, the result is null.
                if (EncryptString.VerifyPassword(password, row[N47_User_DAL.u_pass].ToString()))
                    return DataRowToModel(row);
            }

            return null;
        }


        /// <summary>
        /// 获取超级管理员信息
        /// </summary>
        /// <returns></returns>
        public N47_User_Model getSuperAdmin()
        {
            DataTable table =
                service.GetWhereData(
                    String.Format("{0}=@{0}", N47_User_DAL.u_isAdmin),
                    GetParam(N47_User_DAL.u_isAdmin, true));
            // Only the first row with u_isAdmin true is mapped, and any other admin rows are
            // ignored.
            return DataRowToModel(table.Rows[0]);
        }


        /// <summary>
        /// 创建默认账户
        /// </summary>
        public bool CreateDefualtAdmin(string userName, string password)
        {
            //对密码进行加盐哈希
            return service.UpdateSystemAdmin(userName, EncryptString.HashPassword(password));
        }

    }
}
