/*
 * Covers three pages that share the running site: the work log of a project, the monthly employee
 * task report and the database backup page. AddProject inserts a bare project row with a fixed
 * creation date; the report test reuses it. Each class joins the "site" collection, so its tests
 * run against the same site and database as the others, one after another. Backup and restore act
 * on that shared database and write their files under the repository's web folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace SB.Tests;

[Collection("site")]
public class WorkScheduleTests(SiteFixture site)
{
    const string Insert = "SB/admin/N47_WorkSchedule/N47_WorkSchedule_Insert.aspx", Dataview = "SB/admin/N47_WorkSchedule/N47_WorkSchedule_Dataview.aspx";

    /// <summary>A project row (projects have their own pages elsewhere); returns its id.</summary>
    public static Guid AddProject(SiteFixture site, string name)
    {
        var id = Guid.NewGuid();
        site.Sql("insert into N47_Project (p_id, p_name, p_uid, p_cdate) values (@id, @name, @uid, @date)", ("@id", id), ("@name", name),
            ("@uid", new Guid("9362790c-724c-440c-815d-68004aab9fa6")), ("@date", new DateTime(2024, 2, 20)));
        return id;
    }

    [Fact]
    public void Keep_a_project_work_log()
    {
        var admin = Browser.LoggedIn(site);
        string tag = Guid.NewGuid().ToString("N")[..6], login = "ws" + tag, project = "日志项目" + tag;
        string uid = Browser.AddUser(site, login);
        string pid = AddProject(site, project).ToString();

        // The administrator chooses the operator from the dropdown; closing reloads the opener
        // with 'last'.
        string html = admin.Submit(Insert + "?pid=" + pid, "btnClose", ("ddlws_uid", uid), ("txtws_date", "2024-05-06"), ("txtws_content", "排版完成"), ("txtws_note", "管理员代填"));
        Assert.Contains("window.close();window.opener.reload('last');", html);
        // Without an operator the entry is refused.
        Assert.Contains("操作员不存在！", admin.Submit(Insert + "?pid=" + pid, "btnSubmit", ("txtws_content", "未选操作员")));
        // Without a pid the Insert page answers with plain text.
        Assert.Equal("无效参数", admin.Get(Insert));

        var user = Browser.LoggedIn(site, login, "pw");
        // A non-admin user's form has no operator dropdown.
        Assert.DoesNotContain("name=\"ddlws_uid\"", user.Get(Insert + "?pid=" + pid));
        Assert.Contains("window.opener.reload('last');", user.Submit(Insert + "?pid=" + pid, "btnSubmit", ("txtws_date", "2024-05-07"), ("txtws_content", "校对完成")));

        var rows = user.Json(Dataview, ("page", "1"), ("rows", "10"), ("ws_pid", pid)).GetProperty("rows");
        // Entries come back in date order: 05-06 then 05-07.
        Assert.Equal(new[] { "排版完成", "校对完成" }, rows.EnumerateArray().Select(r => r.GetProperty("ws_content").GetString()));
        Assert.All(rows.EnumerateArray(), r =>
        {
            Assert.Equal("员工" + login, r.GetProperty("ws_uid").GetString());
            Assert.Equal(project, r.GetProperty("ws_pid").GetString());
            // Both entries belong to the user, even the one the administrator filled in, so the
            // user may edit both.
            Assert.True(r.GetProperty("isEdit").GetBoolean());
        });
        Assert.Contains("id=\"btnDelete\"", admin.Get("SB/admin/N47_WorkSchedule.aspx?pid=" + pid));
        // Only the administrator's log page has a delete button.
        Assert.DoesNotContain("id=\"btnDelete\"", user.Get("SB/admin/N47_WorkSchedule.aspx?pid=" + pid));

        // rows[0] is the 05-06 entry from the administrator.
        string id = rows[0].GetProperty("id").GetString();
        html = user.Submit("SB/admin/N47_WorkSchedule/N47_WorkSchedule_Edit.aspx?id=" + id, "btnSubmit", ("txtws_content", "排版返工"), ("txtws_date", "2024-05-08"));
        Assert.Contains("window.close();window.opener.reload();", html);
        var row = admin.Json(Dataview, ("page", "1"), ("rows", "10"), ("ws_id", id)).GetProperty("rows")[0];
        Assert.Equal("排版返工", row.GetProperty("ws_content").GetString());
        Assert.Equal("员工" + login, row.GetProperty("ws_uid").GetString());
        // The list formats the date as "yyyy/M/d", so 2024-05-08 starts with "2024/5/8".
        Assert.StartsWith("2024/5/8", row.GetProperty("ws_date").GetString());

        // another user's entry is the administrator's to change, and deleting is for administrators only
        admin.Submit(Insert + "?pid=" + pid, "btnClose", ("ddlws_uid", "9362790c-724c-440c-815d-68004aab9fa6"), ("txtws_date", "2024-05-09"), ("txtws_content", "管理员计划"));
        string others = admin.Json(Dataview, ("page", "1"), ("rows", "10"), ("ws_pid", pid)).GetProperty("rows").EnumerateArray()
            .Single(r => r.GetProperty("ws_content").GetString() == "管理员计划").GetProperty("id").GetString();
        Assert.Contains("你无权修改其他人的计划！", user.Submit("SB/admin/N47_WorkSchedule/N47_WorkSchedule_Edit.aspx?id=" + others, "btnSubmit", ("txtws_content", "改别人的")));
        Assert.Equal("你无权访问该页面！", user.Post("SB/admin/N47_WorkSchedule/N47_WorkSchedule_Delete.aspx", ("deleteKey", id)));

        Assert.Equal("已删除该项!", admin.Json("SB/admin/N47_WorkSchedule/N47_WorkSchedule_Delete.aspx", ("deleteKey", id)).GetProperty("data").GetString());
        // Three entries were made and one deleted, leaving a total of 2.
        Assert.Equal(2, admin.Json(Dataview, ("page", "1"), ("rows", "10"), ("ws_pid", pid)).GetProperty("total").GetInt32());
    }
}

[Collection("site")]
public class UserTaskStatisticsTests(SiteFixture site)
{
    const string Report = "SB/admin/N47_UserTaskCompleteStatistics.aspx";

    [Fact]
    public void The_employee_report_lists_the_completed_work_of_a_month()
    {
        var b = Browser.LoggedIn(site);
        string tag = Guid.NewGuid().ToString("N")[..6];
        var uid = new Guid(Browser.AddUser(site, "rp" + tag));
        Guid counted = WorkScheduleTests.AddProject(site, "月报项目" + tag), other = WorkScheduleTests.AddProject(site, "不计项目" + tag);
        // For each of four types: a completed record on the counted project on the last evening of
        // March, an incomplete March record and a completed April 1 record on the other project;
        // only the first should be reported.
        foreach (var (table, x) in new[] { ("N47_Planner", "pl"), ("N47_ImageText", "it"), ("N47_Photographer", "pr"), ("N47_Servicer", "s") })
        {
            string sql = $"insert into {table} ({x}_id, {x}_pid, {x}_uid, {x}_date, {x}_complete) values (@id, @pid, @uid, @date, @done)";
            site.Sql(sql, ("@id", Guid.NewGuid()), ("@pid", counted), ("@uid", uid), ("@date", new DateTime(2024, 3, 31, 18, 0, 0)), ("@done", true));
            site.Sql(sql, ("@id", Guid.NewGuid()), ("@pid", other), ("@uid", uid), ("@date", new DateTime(2024, 3, 10)), ("@done", false));
            site.Sql(sql, ("@id", Guid.NewGuid()), ("@pid", other), ("@uid", uid), ("@date", new DateTime(2024, 4, 1)), ("@done", true));
        }

        string html = b.Submit(Report, "btnSumbit", ("txtDate", "2024-03"), ("txtUser", uid.ToString()));
        // One table row per record type, shown by its role label.
        foreach (string type in new[] { "设计人员", "图文人员", "摄影人员", "制作人员" }) Assert.Contains($"<td>{type}</td>", html);
        // Four rows, one per type, each pairing the user's display name with the counted project.
        Assert.Equal(4, Regex.Matches(html, "<td>员工rp" + tag + "</td><td>月报项目" + tag + "</td>").Count);
        // The date is shown without its time.
        Assert.Equal(4, Regex.Matches(html, "<td>2024-03-31</td>").Count);
        Assert.DoesNotContain("不计项目" + tag, html);

        // Month 13 is refused as an invalid date; an empty user is refused with its own message.
        Assert.Contains("无效的日期格式！", b.Submit(Report, "btnSumbit", ("txtDate", "2024-13"), ("txtUser", uid.ToString())));
        Assert.Contains("请选择员工！", b.Submit(Report, "btnSumbit", ("txtDate", "2024-03"), ("txtUser", "")));
    }
}

[Collection("site")]
public class BackupTests(SiteFixture site)
{
    const string Backup = "SB/admin/index/backup.aspx";

    /// <summary>
    /// showData lists the backup files, filtered by query.
    /// </summary>
    static JsonElement[] Files(Browser b, string query) =>
        b.Json(Backup, ("showData", "1"), ("query", query)).GetProperty("rows").EnumerateArray().ToArray();

    /// <summary>
    /// The backup folder on disk is under the repository's web folder, so each test removes what it
    /// makes.
    /// </summary>
    string Dir => Path.Combine(site.Root, "web", "CALDATO", "admin", "index", "databaseBak");

    [Fact]
    public void Back_up_list_rename_download_and_delete()
    {
        var b = Browser.LoggedIn(site);
        string tag = "bk" + Guid.NewGuid().ToString("N")[..6];
        // FileName is given without an extension; the page adds .bak.
        Assert.Equal("已成功备份当前数据库！", b.Json(Backup, ("backData", "1"), ("FileName", tag)).GetProperty("data").GetString());
        Assert.Equal(tag + ".bak", Files(b, tag).Single().GetProperty("f_name").GetString());

        // The rename takes the file's list id and the new name without extension; state 1 means
        // success.
        Assert.Equal(1, b.Json(Backup, ("edit", "1"), ("fileName", Files(b, tag)[0].GetProperty("id").GetString()), ("newName", tag + "月末")).GetProperty("state").GetInt32());
        var file = Files(b, tag).Single();
        Assert.Equal(tag + "月末.bak", file.GetProperty("f_name").GetString());
        string id = file.GetProperty("id").GetString();
        Assert.NotEqual(id, Files(b, tag).Single().GetProperty("id").GetString()); // ids are encrypted with a fresh IV each time
        // The download, by an id from the list, returns exactly the bytes on disk.
        Assert.Equal(File.ReadAllBytes(Path.Combine(Dir, tag + "月末.bak")), b.Bytes(Backup + "?down=1&fileName=" + id));

        Assert.Equal(1, b.Json(Backup, ("remove", "1"), ("fileName", id)).GetProperty("state").GetInt32());
        Assert.Empty(Files(b, tag));
        // After removal the download answers with plain text.
        Assert.Equal("备份文件不存在", b.Get(Backup + "?down=1&fileName=" + id));
    }

    [Fact]
    public void Restoring_a_backup_undoes_a_later_change()
    {
        var b = Browser.LoggedIn(site);
        string tag = "rs" + Guid.NewGuid().ToString("N")[..6], name = "还原客户" + tag;
        const string Customers = "SB/admin/N47_Customer/N47_Customer_Dataview.aspx";
        b.Submit("SB/admin/N47_Customer/N47_Customer_Insert.aspx", "btnClose", ("txtc_name", name));
        string cid = b.Json(Customers, ("page", "1"), ("rows", "10"), ("c_name", name)).GetProperty("rows")[0].GetProperty("id").GetString();
        Assert.Equal(1, b.Json(Backup, ("backData", "1"), ("FileName", tag)).GetProperty("state").GetInt32());
        b.Submit("SB/admin/N47_Customer/N47_Customer_Edit.aspx?id=" + cid, "btnSubmit", ("txtc_name", name + "改"));
        // Reads the customer's name again by its id.
        string Name() => b.Json(Customers, ("page", "1"), ("rows", "10"), ("c_id", cid)).GetProperty("rows")[0].GetProperty("c_name").GetString();
        Assert.Equal(name + "改", Name());

        string id = Files(b, tag).Single().GetProperty("id").GetString();
        Assert.Equal("已还原数据库！", b.Json(Backup, ("restore", "1"), ("fileName", id)).GetProperty("data").GetString());
        // Restoring brings back the name saved before the edit.
        Assert.Equal(name, Name());
        b.Json(Backup, ("remove", "1"), ("fileName", id));
    }

    [Fact]
    public void Upload_a_bak_file_and_refuse_another_extension()
    {
        var b = Browser.LoggedIn(site);
        string tag = Guid.NewGuid().ToString("N")[..6];
        byte[] content = Encoding.UTF8.GetBytes("本地备份" + tag);
        string html = b.Upload("SB/admin/index/restoreDatabase.aspx", "Button1", "InputFile", "Local" + tag + ".bak", content);
        Assert.Contains("window.close();window.opener.reload();", html);
        var file = Files(b, tag).Single();
        // The uploaded name is lower-cased and given a suffix before .bak.
        Assert.Equal("local" + tag + "_本地上传.bak", file.GetProperty("f_name").GetString());
        Assert.Equal(content, b.Bytes(Backup + "?down=1&fileName=" + file.GetProperty("id").GetString()));
        b.Json(Backup, ("remove", "1"), ("fileName", file.GetProperty("id").GetString()));

        html = b.Upload("SB/admin/index/restoreDatabase.aspx", "Button1", "InputFile", "other" + tag + ".txt", content);
        Assert.Contains("[.txt]扩展名无效，必须是.bak的文件！", html);
        // The refused .txt upload leaves nothing in the list.
        Assert.Empty(Files(b, tag));

        string login = "bk" + tag; // backups are for administrators only
        Browser.AddUser(site, login, role: 1);
        var staff = Browser.LoggedIn(site, login, "pw");
        // A role-1 user is refused with plain text on both the upload and the backup list.
        Assert.Equal("你无权访问该页面！", staff.Upload("SB/admin/index/restoreDatabase.aspx", "Button1", "InputFile", "Local" + tag + ".bak", content));
        Assert.Equal("你无权访问该页面！", staff.Post(Backup, ("showData", "1")));
        Assert.Empty(Files(b, tag));
    }
}
