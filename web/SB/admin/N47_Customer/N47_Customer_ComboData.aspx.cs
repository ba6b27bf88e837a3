/*
 * Writes every customer row as a JSON array. After the login check it builds a MyQuery over the
 * customer table with the listed columns, ordered by c_index, and runs it through
 * N47_Customer_BLL.QueryData. It then writes one JSON object per row straight to the response. No
 * paging or filtering is applied, so the output grows with the table.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_Model;
using SB_BLL;
using SB_DBUtility;
using SB_DAL;
using System.Data;
using System.Net.Cache;
using Jayrock.Json;
public partial class SB_admin_N47_Customer_N47_Customer_ComboData : System.Web.UI.Page
{
    private N47_Customer_BLL bll = new N47_Customer_BLL();

        protected void Page_Load(object sender, EventArgs e)
        {
        
            N47_User_BLL.AdminNotLoginBack(); // 检测是否登陆
            MyQuery query = new MyQuery(new MyFrom(N47_Customer_DAL.TableName));
            query.AddColumn(N47_Customer_DAL.c_id);
            query.AddColumn(N47_Customer_DAL.c_name);
            query.AddColumn(N47_Customer_DAL.c_linkman);
            query.AddColumn(N47_Customer_DAL.c_tel);
            query.AddColumn(N47_Customer_DAL.c_qq);
            query.AddColumn(N47_Customer_DAL.c_address);
            query.AddColumn(N47_Customer_DAL.c_contact);
            query.AddColumn(N47_Customer_DAL.c_note);
            query.AddOrder(N47_Customer_DAL.c_index);
            // The query has no parameters, so dt holds all customers in c_index order; an empty
            // table yields an empty array.
            DataTable dt = bll.QueryData(query);
            JsonArray ja = new JsonArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                JsonObject jo = new JsonObject();
                // The key is written as id rather than c_id; DBNull values become empty strings
                // through ToString.
                jo.Accumulate("id", dr[N47_Customer_DAL.c_id].ToString());
                jo.Accumulate("c_name", dr[N47_Customer_DAL.c_name].ToString());
                jo.Accumulate("c_linkman", dr[N47_Customer_DAL.c_linkman].ToString());
                jo.Accumulate("c_tel", dr[N47_Customer_DAL.c_tel].ToString());
                jo.Accumulate("c_qq", dr[N47_Customer_DAL.c_qq].ToString());
                jo.Accumulate("c_address", dr[N47_Customer_DAL.c_address].ToString());
                jo.Accumulate("c_contact", dr[N47_Customer_DAL.c_contact].ToString());
                ja.Add(jo);
            }
            Response.Write(ja);
            // Response.End stops page processing here, so no page markup follows the JSON.
            Response.End(); 
         }
} 
