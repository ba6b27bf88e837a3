/*
 * Serves an admin-only page that manages SQL Server backup files in one server folder. Page_Load
 * checks the user's u_isAdmin flag, makes sure the folder exists and stores its path in dir. It
 * then hands the request to one handler, picked by the first key present among showData, backData,
 * down, remove, restore and edit. The listing gives each file an id made with
 * EncryptString.Encrypt, and the download, delete, restore and rename handlers take that id back
 * as fileName and decrypt it. With no key the page renders normally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.IO;

using Jayrock.Json;
using SB_Common;
using System.Data.SqlClient;
using SB_DBUtility;
using SB_BLL;

public partial class SB_admin_index_backup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        N47_User_BLL.AdminNotLoginBack();
        // A non-admin gets a refusal message, and Response.End stops the request before any folder
        // or handler work.
        if (!new N47_User_BLL().GetModel(new Guid(N47_User_BLL.getUser(N47_User_BLL.Admin))).u_isAdmin)
        {
            Response.Write("你无权访问该页面！");
            Response.End();
        }
        // dir must be set before any handler runs, because each handler builds file paths by
        // appending names to it.
        dir = Server.MapPath("~/CALDATO/admin/index/databaseBak/");
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        // Keys are tested in this order and the first match returns, so a request that carries
        // both showData and remove only lists files.
        if (Request["showData"] != null)
        {
            BingGridData();
            return;
        }
        if (Request["backData"] != null)
        {
            BackCurrentDataBase();
            return;
        }
        if (Request["down"] != null)
        {
            DownBackDatabase();
            return;
        }
        if (Request["remove"] != null)
        {
            removeFile();
            return;
        }
        if (Request["restore"] != null)
        {
            restoreFile();
            return;
        }
        if (Request["edit"] != null)
        {
            editFile();
            return;
        }

    }

    /// <summary>
    /// Writes {total, rows} for a grid, where total is the count after filtering. With files a.bak
    /// and b.bak and query=a, only a.bak passes the case-sensitive Contains test and total is 1.
    /// </summary>
    protected void BingGridData()
    {

        JsonObject json = new JsonObject();//返回对象
        JsonArray arr = new JsonArray();
        DirectoryInfo dirinfo = new DirectoryInfo(dir);
        FileInfo[] files = dirinfo.GetFiles();
        string query = string.Empty;
        if (Request["query"] != null)
        {
            query = Request["query"].ToString();
        }


        foreach (FileInfo file in files)
        {
            if (query != string.Empty)
            {
                if (!file.Name.Contains(query))
                {
                    continue;
                }
            }
            JsonObject obj = new JsonObject();
            // This encrypted name is the id that the other handlers decrypt from their fileName
            // field.
            obj.Accumulate("id", EncryptString.Encrypt(file.Name));
            obj.Accumulate("f_name", file.Name);
            obj.Accumulate("f_size", StaticOper.FormatFileSize(file.Length));
            obj.Accumulate("f_date", file.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
            arr.Add(obj);
        }

        json.Accumulate("total", arr.Count);
        json.Accumulate("rows", arr);
        Response.Write(json);
        Response.End();
    }

    /// <summary>
    /// 备份当前数据
    /// </summary>
    private void BackCurrentDataBase()
    {
        //备份文件重命名
        string fileName = string.Empty;
        if (Request["FileName"] != null)
        {
            fileName = StaticOper.FileNameIllegalCharReplace(Request["FileName"].ToString());
        }

        // An empty or missing name becomes a yyyyMMddHHmmss timestamp followed by a new GUID in
        // parentheses, so unnamed backups do not collide.
        if (fileName == string.Empty)
        {
            fileName = string.Format("{0}({1})", DateTime.Now.ToString("yyyyMMddHHmmss"), Guid.NewGuid());
        }

        // The path has no extension yet; .bak is appended where it is bound to @disk. The
        // concatenation relies on dir ending with a separator.
        string filePath = string.Format("{0}{1}", dir, fileName);


        // The database name is formatted into the statement inside brackets, while the target path
        // goes through the @disk parameter.
        string sql = string.Format("use master;backup database [{0}] to disk=@disk;", database);
        SqlConnection conn = new SqlConnection(WebConnection.ConnectionString);
        conn.Open();
        JsonObject json = new JsonObject();

        try
        {

            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@disk", filePath + ".bak");
            cmd.ExecuteNonQuery();

            json.Accumulate("state", 1);
            json.Accumulate("data", "已成功备份当前数据库！");
        }
        catch (Exception)
        {
            // Any exception from the backup command is reported as state -1 rather than rethrown.
            json.Accumulate("state", -1);
            json.Accumulate("data", "数据备份失败！");
        }
        finally
        {
            // The connection closes and the JSON is written whether the backup succeeded or
            // failed.
            conn.Close();
            Response.Write(json);
            Response.End();
        }

    }

    private string dir = string.Empty;

    /// <summary>
    /// Database name used by the backup, the session lookup and the restore.
    /// </summary>
    private string database = "Online_Mivinex";

    /// <summary>
    /// Key passed to WebConnection.GetConnectionString. Only restoreFile uses it; the backup uses
    /// WebConnection.ConnectionString.
    /// </summary>
    private string masterConnStr = "SB_masterString";

    /// <summary>
    /// 档案下载
    /// </summary>
    private void DownBackDatabase()
    {
        // When fileName is absent nothing is written and the page renders normally.
        if (Request["fileName"] != null)
        {
            String fileName = EncryptString.Decrypt(Request["fileName"].ToString());
            string filePath = string.Format("{0}{1}", dir, fileName);//文档存储地址
            FileInfo fi = new FileInfo(filePath);

            // A missing file gets a plain-text message, and the request ends before any download
            // headers are set.
            if (!File.Exists(filePath))
            {
                Response.Write("备份文件不存在");
                Response.End();
            }
            Response.ContentType = "application/octet-stream";
            Response.AppendHeader("Content-Length", fi.Length.ToString());
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            // The name is URL-encoded so that non-ASCII characters survive in the header.
            Response.AddHeader("Content-Disposition", string.Format("attachment;filename={0}", HttpUtility.UrlEncode(fileName)));
            // TransmitFile writes the file to the response without loading it into memory first.
            Response.TransmitFile(filePath);
            Response.End();
            
        }
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    private void removeFile()
    {
        string fileName = EncryptString.Decrypt(Request["fileName"].ToString());
        string filePath = string.Format("{0}{1}", dir, fileName);
        // File.Delete does not throw when the file is already gone, so state is 1 either way.
        File.Delete(filePath);
        JsonObject json = new JsonObject();
        json.Accumulate("state", 1);
        Response.Write(json);
        Response.End();
    }

    /// <summary>
    /// Restores the database from a chosen backup file. It lists the sessions using the database,
    /// kills each one, runs RESTORE WITH REPLACE over the master connection, then clears the
    /// connection pools.
    /// </summary>
    private void restoreFile()
    {
        string fileName = EncryptString.Decrypt(Request["fileName"].ToString());
        string filePath = string.Format("{0}{1}", dir, fileName);

        string sql = string.Format("restore database [{0}] from disk = @disk WITH REPLACE ;", database);
        SqlConnection conn = new SqlConnection(WebConnection.GetConnectionString(masterConnStr));
        JsonObject json = new JsonObject();
        conn.Open();
        try
        {
            //找出数据库所有连接
            SqlCommand cmd = new SqlCommand(string.Format("SELECT spid FROM dbo.sysprocesses ,dbo.sysdatabases WHERE dbo.sysprocesses.dbid= dbo.sysdatabases.dbid AND dbo.sysdatabases.Name='{0}'", database), conn);
            // spid is read as Int16 to match its smallint column. The reader is closed before the
            // KILL commands because a plain connection cannot run another command while a reader
            // is open.
            SqlDataReader sdr = cmd.ExecuteReader();
            var spidList = new List<Int16>();
            while (sdr.Read())
            {
                spidList.Add(sdr.GetInt16(0));
            }
            sdr.Close();

            //循环调用kill命令关闭数据库每一个连接
            for (int i = 0; i < spidList.Count; i++)
            {
                // Sessions still connected to the database would block the exclusive access that
                // RESTORE needs.
                cmd = new SqlCommand(string.Format("KILL {0}", spidList[i]), conn);
                cmd.ExecuteNonQuery();
            }
            cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@disk", filePath);
            // 3600 seconds lets a large restore run for up to an hour before the command times
            // out.
            cmd.CommandTimeout = 3600;

            cmd.ExecuteNonQuery();

            // Pooled connections whose sessions were killed are dropped, so later requests open
            // fresh ones.
            SqlConnection.ClearAllPools();

            json.Accumulate("state", 1);
            json.Accumulate("data", "已还原数据库！");
        }
        catch (Exception)
        {
            json.Accumulate("state", -1);
            json.Accumulate("data", "数据库还原失败！");
        }
        finally
        {
            conn.Close();
            Response.Write(json);
            Response.End();
        }



    }

    /// <summary>
    /// 编辑文件名
    /// </summary>
    private void editFile()
    {
        string fileName = EncryptString.Decrypt(Request["fileName"].ToString());
        // The new name is sanitized and trimmed, and an empty result falls back to the current
        // timestamp.
        string newName = StaticOper.FileNameIllegalCharReplace(Request["newName"].ToString()).Trim();
        if (newName == string.Empty)
        {
            newName = DateTime.Now.ToString("yyyyMMddHHmmss");
        }
        string oldFilePath = string.Format("{0}{1}", dir, fileName);
        // .bak is always appended to the new name, while the old path uses the decrypted name as
        // it is, extension included.
        string newFilePath = string.Format("{0}{1}.bak", dir, newName);

        JsonObject json = new JsonObject();
        try
        {
            File.Move(oldFilePath, newFilePath);
            json.Accumulate("state", 1);
        }
        catch (IOException)
        {
            // File.Move raises IOException when the target exists; this is reported as a name
            // clash with state -1.
            json.Accumulate("state", -1);
            json.Accumulate("data", "该文件名已存在！");
        }

        Response.Write(json);
        Response.End();

    }


}
