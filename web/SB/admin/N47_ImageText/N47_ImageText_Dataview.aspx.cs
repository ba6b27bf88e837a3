/*
 * Serves one project's image-text records as a JSON object with a single "rows" array, each record
 * joined to its project and user names and ordered by it_index. After the login check it loads the
 * current user and builds a query with two joins, filtered by the pid URL parameter. It then turns
 * each result row into a JSON row that carries isEdit and isDelete flags. Those flags depend on
 * whether the current user is an admin, owns the project, or created the record. The response is
 * written and ended directly, so no page markup follows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB_DBUtility;
using SB_DAL;
using SB_Model;
using System.Data;
using Jayrock.Json;
using SB_BLL;
using SB_Common;

public partial class SB_admin_N47_ImageText_N47_ImageText_Dataview : System.Web.UI.Page
{
    N47_ImageText_BLL bll = new N47_ImageText_BLL();
    /// <summary>
    /// Loaded in Page_Load from the id that getUser returns for the admin session; the permission
    /// block reads u_isAdmin and u_id from it.
    /// </summary>
    SB_Model.N47_User_Model model;
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 0.0 未登录返回
        SB_BLL.N47_User_BLL.AdminNotLoginBack();//检查用户是否登录
        #endregion

        #region 0.1 用户信息
        N47_User_BLL userBLL = new N47_User_BLL();
        model = userBLL.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));
        #endregion
        //所有的参数都是Url传递过来！
        JsonObject jbo = new JsonObject();

        #region 0.2 从数据库中查询所有的信息

        MyFrom from = new MyFrom(N47_ImageText_DAL.TableName);
        // Inner joins drop any record whose project or user row is missing, so such records never
        // reach the list.
        from.FastInnerJoin(N47_ImageText_DAL.TableName, N47_Project_DAL.TableName, N47_ImageText_DAL.it_pid, N47_Project_DAL.p_id);
        from.FastInnerJoin(N47_ImageText_DAL.TableName, N47_User_DAL.TableName, N47_ImageText_DAL.it_uid, N47_User_DAL.u_id);


        MyQuery my = new MyQuery(from);
        my.AddColumn(N47_ImageText_DAL.it_id);
        my.AddColumn(N47_Project_DAL.p_name);
        my.AddColumn(N47_User_DAL.u_name);
        my.AddColumn(N47_ImageText_DAL.it_date);
        my.AddColumn(N47_ImageText_DAL.it_note);
        my.AddColumn(N47_ImageText_DAL.it_complete);
        my.AddColumn(N47_ImageText_DAL.it_uid);
        // it_uid and p_uid are selected only for the permission check below and are not copied
        // into the JSON.
        my.AddColumn(N47_Project_DAL.p_uid);
        my.AddOrder(N47_ImageText_DAL.it_index);



        // pid must parse as a GUID, and the filter keeps only records of that project.
        my.AddParam(bll.GetParam(N47_ImageText_DAL.it_pid, new Guid(Request["pid"].ToString().Trim())), OperType.Equals);





        DataTable dt = bll.QueryData(my);

        #endregion

        #region 0.3  组合  rows
        JsonArray rows = new JsonArray();

        // Set once outside the loop: for an admin both stay true on every row, while for other
        // users each row overwrites them.
        bool isEdit = true;
        bool isDelete = true;

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow row = dt.Rows[i];

            JsonObject newRow = new JsonObject();
            newRow.Accumulate("id", row[N47_ImageText_DAL.it_id].ToString());
            // The key it_pid carries the project name and it_uid the user name, not ids.
            newRow.Accumulate("it_pid", row[N47_Project_DAL.p_name].ToString());
            newRow.Accumulate("it_uid", row[N47_User_DAL.u_name].ToString());
            newRow.Accumulate("it_date", row[N47_ImageText_DAL.it_date].ToString());
            newRow.Accumulate("it_note", row[N47_ImageText_DAL.it_note].ToString());
            newRow.Accumulate("it_complete", row[N47_ImageText_DAL.it_complete].ToString());

            #region 1.0 权限控制
            if (!model.u_isAdmin)
            {
                // The project owner gets edit and delete, the record's creator gets edit only, and
                // anyone else gets neither.
                if (model.u_id.ToString() == row["p_uid"].ToString().Trim())
                {
                    isEdit = true;
                    isDelete = true;
                }
                else if (model.u_id.ToString() == row["it_uid"].ToString().Trim())
                {
                    isEdit = true;
                    isDelete = false;
                }
                else
                {
                    isEdit = false;
                    isDelete = false;
                }
            }
            #endregion
            newRow.Accumulate("isEdit", isEdit);
            newRow.Accumulate("isDelete", isDelete);
            rows.Add(newRow);
        }
        jbo.Accumulate("rows", rows);
        #endregion

        Response.Write(jbo);
        Response.End();
    }


}
