/*
 * Lets an administrator upload a .bak file into the same folder the backup page lists. Page_Load
 * refuses non-admins, and Button1_Click checks the extension, saves the file, then closes this
 * window and reloads its opener.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SB_BLL;
using SB_Common;
using System.IO;

public partial class SB_admin_index_restoreDatabase : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        if (!new N47_User_BLL().GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin))).u_isAdmin)
        {
            Response.Write("你无权访问该页面！");
            Response.End();
        }
    }

    private string SaveDirName = "~/CALDATO/admin/index/databaseBak/";

    protected void Button1_Click(object sender, EventArgs e)
    {
        if (InputFile.HasFile)
        {
            string fileName = InputFile.FileName;
            // The extension and base name are trimmed and lowercased, so Data.BAK passes the check
            // and is saved under the base name data plus the fixed upload suffix.
            string fileExt = Path.GetExtension(fileName).Trim().ToLower();
            string fileN = Path.GetFileNameWithoutExtension(fileName).Trim().ToLower();
            if (fileExt != ".bak")
            {
                MessageBox.Show(this.Page, string.Format("[{0}]扩展名无效，必须是.bak的文件！", fileExt));
                return;
            }

            string abDirPath = Server.MapPath(SaveDirName);
            if (!Directory.Exists(abDirPath))
            {
                Directory.CreateDirectory(abDirPath);//服务器不存在此文件夹
            }

            string filePath = Path.Combine(abDirPath, string.Format("{0}_本地上传{1}", fileN, fileExt));

            if (InputFile.HasFile)
            {
                InputFile.SaveAs(filePath);
                // This runs only after SaveAs returns without error; it closes this window and
                // calls reload on the window that opened it.
                MessageBox.ResponseScript(this, "window.close();window.opener.reload();");
            }
        }

    }
}
