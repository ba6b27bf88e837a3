/*
 * Tests the seven work-record modules through one set of theories: Module maps each record prefix
 * to its folder and table, and Page builds the page URL from them. Project and Record insert rows
 * straight into the database, so each test starts from known data without going through the forms.
 * Each theory runs once per prefix in Types, reads the Dataview JSON through Row and Flags, and
 * reads stored values through Column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace SB.Tests;

/// <summary>The work records of a project (image-text, photographer, planner, servicer, programme, materiel, dispatch):
/// the project staff page, and for each type its list, edit popup, complete/undo and delete.</summary>
[Collection("site")]
public class WorkRecordTests(SiteFixture site)
{
    /// <summary>
    /// The creator and owner id of rows inserted here, and the other user in the permission checks.
    /// </summary>
    const string Admin = "9362790c-724c-440c-815d-68004aab9fa6";

    // record prefix -> module folder (and table)
    static readonly Dictionary<string, string> Module = new()
    {
        ["it"] = "N47_ImageText", ["pr"] = "N47_Photographer", ["pl"] = "N47_Planner", ["s"] = "N47_Servicer",
        ["pm"] = "N47_Program", ["m"] = "N47_Materiel", ["d"] = "N47_Dispatch",
    };

    /// <summary>
    /// One theory case per prefix, seven in all.
    /// </summary>
    public static TheoryData<string> Types => new(Module.Keys);

    /// <summary>
    /// For example Page("pl", "Edit") gives "SB/admin/N47_Planner/N47_Planner_Edit.aspx".
    /// </summary>
    static string Page(string x, string page) => $"SB/admin/{Module[x]}/{Module[x]}_{page}.aspx";

    string Project(string name, string creator)
    {
        string id = Guid.NewGuid().ToString();
        site.Sql("INSERT INTO N47_Project (p_id, p_name, p_uid, p_cdate) VALUES (@id, @n, @u, @d)", ("@id", new Guid(id)), ("@n", name), ("@u", new Guid(creator)), ("@d", DateTime.Now));
        return id;
    }

    string Record(string x, string pid, string uid, DateTime? date = null)
    {
        string id = Guid.NewGuid().ToString();
        // Column names are the prefix plus a suffix, e.g. s_id and s_pid for "s"; a null date is
        // stored as DBNull.
        site.Sql($"INSERT INTO {Module[x]} ({x}_id, {x}_pid, {x}_uid, {x}_date) VALUES (@id, @p, @u, @d)",
            ("@id", new Guid(id)), ("@p", new Guid(pid)), ("@u", new Guid(uid)), ("@d", date));
        return id;
    }

    /// <summary>
    /// Table and column names are put into the SQL text, so only names from this test code are
    /// passed.
    /// </summary>
    object Column(string x, string id, string column) => site.Sql($"SELECT {column} FROM {Module[x]} WHERE {x}_id = @id", ("@id", new Guid(id)));

    /// <summary>
    /// Single throws unless the project's list holds exactly one row with that id.
    /// </summary>
    static JsonElement Row(Browser b, string x, string pid, string id) =>
        b.Json(Page(x, "Dataview"), ("pid", pid)).GetProperty("rows").EnumerateArray().Single(r => r.GetProperty("id").GetString() == id);

    /// <summary>
    /// The pair is (isEdit, isDelete) from a list row.
    /// </summary>
    static (bool, bool) Flags(JsonElement row) => (row.GetProperty("isEdit").GetBoolean(), row.GetProperty("isDelete").GetBoolean());

    [Fact]
    public void The_staff_page_lists_every_record_type_of_the_project()
    {
        string pid = Project("人员页" + Guid.NewGuid().ToString("N")[..6], Admin);
        string html = Browser.LoggedIn(site).Get("SB/admin/N47_Project_WordEmployee.aspx?pid=" + pid);
        // The staff page embeds the project id and, for each module, its prefix/folder pair and
        // its own reload function.
        Assert.Contains("pid: '" + pid + "'", html);
        foreach (var (x, module) in Module)
        {
            Assert.Contains("'" + x + "', '" + module + "'", html);
            Assert.Contains("function " + x + "_reload()", html);
        }
    }

    [Theory, MemberData(nameof(Types))]
    public void List_a_projects_records_with_what_the_viewer_may_do(string x)
    {
        string tag = Guid.NewGuid().ToString("N")[..6], login = "w" + x + tag;
        string staff = Browser.AddUser(site, login);
        string p1 = Project("项目" + tag, Admin), p2 = Project("员工项目" + tag, staff);
        // Three records: the staff user's on the administrator's project, the administrator's on
        // the same project, and the administrator's on the staff user's project.
        string mine = Record(x, p1, staff), other = Record(x, p1, Admin), onMyProject = Record(x, p2, Admin);

        var rows = Browser.LoggedIn(site).Json(Page(x, "Dataview"), ("pid", p1)).GetProperty("rows");
        // Only p1's two records are listed; the one on p2 is not.
        Assert.Equal(2, rows.GetArrayLength());
        var row = rows.EnumerateArray().Single(r => r.GetProperty("id").GetString() == mine);
        Assert.Equal("项目" + tag, row.GetProperty(x + "_pid").GetString());
        Assert.Equal("员工" + login, row.GetProperty(x + "_uid").GetString());
        Assert.Equal("False", row.GetProperty(x + "_complete").GetString());
        Assert.Equal((true, true), Flags(row));

        var b = Browser.LoggedIn(site, login, "pw");
        // On another's project staff may edit their own record but not delete it, and may do
        // neither on others' records; on their own project they may do both.
        Assert.Equal((true, false), Flags(Row(b, x, p1, mine)));
        Assert.Equal((false, false), Flags(Row(b, x, p1, other)));
        Assert.Equal((true, true), Flags(Row(b, x, p2, onMyProject)));
    }

    [Theory, MemberData(nameof(Types))]
    public void Edit_a_records_date_and_note(string x)
    {
        var b = Browser.LoggedIn(site);
        string id = Record(x, Project("编辑" + Guid.NewGuid().ToString("N")[..6], Admin), Admin);
        string edit = Page(x, "Edit") + "?id=" + id;
        // Other types post an unused field so every call has the same shape.
        var number = x == "pr" ? ("txtpr_number", "12") : ("unused", ""); // the photographer count is required

        if (x == "pr")
            Assert.Contains("错误！摄影数量无效的数值格式！", b.Submit(edit, "btnSubmit", ("txtpr_number", "十二")));
        // 1001 characters is one over the 1000-character limit, and the message reports the count.
        Assert.Contains("备注最多只能填写1000个字符！当前1001字符", b.Submit(edit, "btnSubmit", number, ("txt" + x + "_note", new string('长', 1001))));

        // The date is posted as "yyyy-MM-dd HH" and stored with zero minutes and seconds.
        string html = b.Submit(edit, "btnSubmit", number, ("txt" + x + "_date", "2024-05-06 09"), ("txt" + x + "_note", "按时交稿"));
        // The popup reloads only its own list on the staff page.
        Assert.Contains("window.close();window.opener." + x + "_reload();", html);
        Assert.Equal(new DateTime(2024, 5, 6, 9, 0, 0), Column(x, id, x + "_date"));
        Assert.Equal("按时交稿", Column(x, id, x + "_note"));
        if (x == "pr") Assert.Equal(12, Column(x, id, "pr_number"));
        Assert.Contains("2024-05-06 09", b.Get(edit));
    }

    [Theory, MemberData(nameof(Types))]
    public void Complete_a_record_and_undo(string x)
    {
        var b = Browser.LoggedIn(site);
        string pid = Project("完成" + Guid.NewGuid().ToString("N")[..6], Admin);
        var before = new DateTime(2020, 1, 2, 10, 0, 0);
        string id = Record(x, pid, Admin, before);
        // For these four types completion overwrites the date; the other three keep it.
        bool assigned = x is "it" or "pr" or "pl" or "s"; // these four stamp the dates

        Assert.Equal("已保存设置！", b.Json(Page(x, "SetShow"), ("id", id), ("show", "true"), ("column", x + "_complete")).GetProperty("data").GetString());
        Assert.Equal("True", Row(b, x, pid, id).GetProperty(x + "_complete").GetString());
        var date = (DateTime)Column(x, id, x + "_date");
        if (assigned)
        {
            // The new date is on the hour and within 65 minutes of now.
            Assert.True(date.Minute == 0 && date.Second == 0 && (DateTime.Now - date).TotalMinutes < 65, date.ToString());
            Assert.IsType<DateTime>(Column(x, id, x + "_completeDate"));
            b.Submit(Page(x, "Edit") + "?id=" + id, "btnSubmit", x == "pr" ? ("txtpr_number", "1") : ("unused", ""), ("txt" + x + "_note", "完成后改备注"));
            Assert.IsType<DateTime>(Column(x, id, x + "_completeDate")); // an edit keeps the completion date
        }
        else Assert.Equal(before, date);

        b.Json(Page(x, "SetShow"), ("id", id), ("show", "false"), ("column", x + "_complete"));
        Assert.Equal("False", Row(b, x, pid, id).GetProperty(x + "_complete").GetString());
        if (assigned)
        {
            // Undoing clears both the date and the completion date.
            Assert.Equal(DBNull.Value, Column(x, id, x + "_date"));
            Assert.Equal(DBNull.Value, Column(x, id, x + "_completeDate"));
        }
        else Assert.Equal(before, Column(x, id, x + "_date"));
    }

    [Theory, MemberData(nameof(Types))]
    public void Delete_one_record_and_a_list(string x)
    {
        var b = Browser.LoggedIn(site);
        string pid = Project("删除" + Guid.NewGuid().ToString("N")[..6], Admin);
        string[] ids = Enumerable.Range(0, 3).Select(_ => Record(x, pid, Admin)).ToArray();
        Assert.Equal("已删除该项!", b.Json(Page(x, "Delete"), ("deleteKey", ids[0])).GetProperty("data").GetString());
        // deleteList takes comma-separated ids and answers with the number deleted.
        Assert.Equal(2, b.Json(Page(x, "Delete"), ("deleteList", ids[1] + "," + ids[2])).GetProperty("data").GetInt32());
        Assert.Equal(0, b.Json(Page(x, "Dataview"), ("pid", pid)).GetProperty("rows").GetArrayLength());
    }
}
