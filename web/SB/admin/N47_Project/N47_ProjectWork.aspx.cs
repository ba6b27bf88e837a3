/*
 * Lets the signed-in admin sign up for a project's work roles: picture-and-text, planner,
 * photographer and servicer. On the first load the project id from the query string is kept in
 * ViewState, and each role checkbox is disabled when the project does not need that role or a row
 * for it already exists. On submit, one row is inserted for each checked role, all inside one SQL
 * transaction. Any failed insert or exception rolls the transaction back, so either every checked
 * role is saved or none is.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SB_BLL;
using SB_Common;
using System.Data.SqlClient;
using SB_DBUtility;

public partial class SB_admin_N47_Project_N47_ProjectWork : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before anything else on the page.
        SB_BLL.N47_User_BLL.AdminNotLoginBack();

        if (!IsPostBack)
        {
            if (Request["id"] != null)
            {
                // SubmitWork reads the id from ViewState rather than from the request, so it must
                // be stored here on the first load; a value that is not a Guid makes the next line
                // throw.
                this.ViewState["id"] = Request["id"].ToString();
                Guid id = new Guid(this.ViewState["id"].ToString());

                SB_BLL.N47_Project_BLL bll = new SB_BLL.N47_Project_BLL();
                SB_Model.N47_Project_Model model = bll.GetModel(id);

                SB_BLL.N47_ImageText_BLL bll_it = new SB_BLL.N47_ImageText_BLL();
                // The checkbox stays enabled only when both tests pass. For example,
                // p_needImageText true with no existing row for this project leaves it usable;
                // either a false flag or an existing row disables it.
                if (!model.p_needImageText || bll_it.isExist(SB_DAL.N47_ImageText_DAL.it_pid, model.p_id))
                {
                    tuwen.Enabled = false;
                }

                SB_BLL.N47_Planner_BLL bll_pl = new SB_BLL.N47_Planner_BLL();
                if (!model.p_needPlanner || bll_pl.isExist(SB_DAL.N47_Planner_DAL.pl_pid, model.p_id))
                {
                    sheji.Enabled = false;
                }

                SB_BLL.N47_Photographer_BLL bll_pr = new SB_BLL.N47_Photographer_BLL();
                if (!model.p_needPhote || bll_pr.isExist(SB_DAL.N47_Photographer_DAL.pr_pid, model.p_id))
                {
                    sheying.Enabled = false;
                }

                SB_BLL.N47_Servicer_BLL bll_s = new SB_BLL.N47_Servicer_BLL();
                if (!model.p_needServicer || bll_s.isExist(SB_DAL.N47_Servicer_DAL.s_pid, model.p_id))
                {
                    yewu.Enabled = false;
                }
            }
            else
            {
                Response.Write("无效参数");
                // Ends the response after the message, so no page is rendered without an id.
                Response.End();
            }
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // On success the script closes this popup and reloads its opener; on failure an error
        // message is shown and the window stays open.
        if (SubmitWork())
        { MessageBox.ResponseScript(this, "window.close();window.opener.reload();"); }
        else
        { MessageBox.Show(this, "错误！保存失败"); }
    }

    private bool SubmitWork()
    {
        Guid id = new Guid(this.ViewState["id"].ToString());

        N47_User_BLL userBLL = new N47_User_BLL();
        // The current admin user is loaded once, and its u_id becomes the uid of every role row
        // inserted below.
        SB_Model.N47_User_Model userModel = userBLL.GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin)));

        using (SqlConnection conn = new SqlConnection(WebConnection.ConnectionString))
        {
            conn.Open();
            // Every Add below receives this transaction, so a later failure also undoes the
            // earlier inserts.
            SqlTransaction trans = conn.BeginTransaction();
            try
            {
                if (tuwen.Checked)
                {
                    N47_ImageText_BLL bll = new N47_ImageText_BLL();
                    SB_Model.N47_ImageText_Model model = new SB_Model.N47_ImageText_Model();
                    model.it_id = Guid.NewGuid();
                    model.it_uid = userModel.u_id;
                    model.it_pid = id;

                    if (!bll.Add(model, trans))
                    {
                        // Rolls back before returning so rows already added for other roles are
                        // not kept.
                        trans.Rollback();
                        return false;
                    }
                }

                if (sheying.Checked)
                {
                    N47_Photographer_BLL bll = new N47_Photographer_BLL();
                    SB_Model.N47_Photographer_Model model = new SB_Model.N47_Photographer_Model();
                    model.pr_id = Guid.NewGuid();
                    model.pr_uid = userModel.u_id;
                    model.pr_pid = id;

                    if (!bll.Add(model, trans))
                    {
                        trans.Rollback();
                        return false;
                    }
                }
                if (sheji.Checked)
                {
                    N47_Planner_BLL bll = new N47_Planner_BLL();
                    SB_Model.N47_Planner_Model model = new SB_Model.N47_Planner_Model();
                    model.pl_id = Guid.NewGuid();
                    model.pl_uid = userModel.u_id;
                    model.pl_pid = id;

                    if (!bll.Add(model, trans))
                    {
                        trans.Rollback();
                        return false;
                    }
                }

                if (yewu.Checked)
                {
                    N47_Servicer_BLL bll = new N47_Servicer_BLL();
                    SB_Model.N47_Servicer_Model model = new SB_Model.N47_Servicer_Model();
                    model.s_id = Guid.NewGuid();
                    model.s_uid = userModel.u_id;
                    model.s_pid = id;

                    if (!bll.Add(model, trans))
                    {
                        trans.Rollback();
                        return false;
                    }
                }

                // Reached only when every checked branch succeeded; with nothing checked, an empty
                // transaction is committed and true is returned.
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                try
                {
                    // The rollback has its own try so that an error during rollback still ends in
                    // false instead of escaping the handler.
                    trans.Rollback();
                }
                catch { }
                return false;
            }
        }
    }
}
