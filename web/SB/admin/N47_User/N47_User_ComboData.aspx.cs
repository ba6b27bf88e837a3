/*
 * Returns every user's id and name as a JSON array ordered by u_index, for filling a selection
 * list. The page writes the array itself and ends the response instead of rendering markup.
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
using Jayrock.Json;
public partial class SB_admin_N47_User_N47_User_ComboData : System.Web.UI.Page
{
    private N47_User_BLL bll = new N47_User_BLL();

        protected void Page_Load(object sender, EventArgs e)
        {
        
            N47_User_BLL.AdminNotLoginBack(); // 检测是否登陆
            // Only the two fields the list needs are selected, and there is no filter or paging,
            // so all rows come back.
            MyQuery query = new MyQuery(new MyFrom(N47_User_DAL.TableName));
            query.AddColumn(N47_User_DAL.u_id);
            query.AddColumn(N47_User_DAL.u_name);
            query.AddOrder(N47_User_DAL.u_index);
            DataTable dt = bll.QueryData(query);
            JsonArray ja = new JsonArray();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                JsonObject jo = new JsonObject();
                jo.Accumulate("id", dr[N47_User_DAL.u_id].ToString());
                jo.Accumulate("u_name", dr[N47_User_DAL.u_name].ToString());
                ja.Add(jo);
            }
            // Ending the response here keeps the page's own markup from following the JSON; an
            // empty table still writes an empty array.
            Response.Write(ja);
            Response.End(); 
         }
} 
