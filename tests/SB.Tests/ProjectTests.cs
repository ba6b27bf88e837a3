/*
 * Exercises the project pages end to end against the shared running site: each test logs in
 * through Browser, makes customers, users and projects through the same forms a person would fill
 * in, then checks the Dataview JSON, the rendered pages and, through SiteFixture.Sql, the rows
 * stored in the database. AddCustomer and AddProject submit an Insert form and then find the new
 * row again by filtering a Dataview on its name, so every test first draws a Tag and puts it in
 * each name. The tag keeps one test's rows apart from those of the other tests that share the same
 * database. Rows is the single reader of the project list, and its filters stand for the search
 * options of the list page.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace SB.Tests;

[Collection("site")]
public class ProjectTests(SiteFixture site)
{
    /// <summary>
    /// Dataview is the JSON list endpoint read by Rows; the other pages are reached by appending
    /// their names to Dir.
    /// </summary>
    const string Dir = "SB/admin/N47_Project/", Dataview = Dir + "N47_Project_Dataview.aspx";

    /// <summary>
    /// Takes the first six hex digits of a new Guid: short enough to embed in names, yet distinct
    /// enough that a filter such as ("p_name", tag) matches only this test's projects.
    /// </summary>
    static string Tag() => Guid.NewGuid().ToString("N")[..6];

    static string AddCustomer(Browser b, string name)
    {
        // btnClose saves and closes the popup; the customer is then found again by its tagged
        // name, and the first row is taken as the match.
        b.Submit("SB/admin/N47_Customer/N47_Customer_Insert.aspx", "btnClose", ("txtc_name", name));
        return b.Json("SB/admin/N47_Customer/N47_Customer_Dataview.aspx", ("page", "1"), ("rows", "10"), ("c_name", name)).GetProperty("rows")[0].GetProperty("id").GetString();
    }

    /// <summary>Adds a project through the Insert form (as user b) and returns its id.</summary>
    static string AddProject(Browser b, string name, string customer, params (string, string)[] fields)
    {
        // Every project gets spec A4, quantity 100 and unit price 2.5, so its sum is 100 × 2.5 =
        // 250, shown as "250.00" in later checks; the caller's fields are appended after these.
        string html = b.Submit(Dir + "N47_Project_Insert.aspx", "btnClose",
            new[] { ("txtp_name", name), ("txtp_customer", customer), ("txtp_spe", "A4"), ("txtp_quantity", "100"), ("txtp_unitPrice", "2.5") }.Concat(fields).ToArray());
        // A successful save answers with script that closes the popup and reloads the opener, so a
        // rejected form fails here with the page's message instead of later as an empty list.
        Assert.Contains("window.close();window.opener.reload();", html);
        // Single throws if the name matches no project or more than one, which is why names must
        // carry the tag.
        return Rows(b, ("p_name", name)).Single().GetProperty("id").GetString();
    }

    /// <summary>
    /// Asks for the first page of up to 50 rows and appends the filters after the paging fields.
    /// </summary>
    static JsonElement[] Rows(Browser b, params (string, string)[] filters) =>
        b.Json(Dataview, new[] { ("page", "1"), ("rows", "50") }.Concat(filters).ToArray()).GetProperty("rows").EnumerateArray().ToArray();

    [Fact]
    public void Add_a_project_with_staff_in_two_roles_and_list_it_by_status()
    {
        var b = Browser.LoggedIn(site);
        string tag = Tag(), customer = AddCustomer(b, "项目客户" + tag);
        string planner = Browser.AddUser(site, "pl" + tag), writer = Browser.AddUser(site, "it" + tag);

        // Each rejected submit varies one thing: first a quantity that is not a number, with an
        // existing customer, then a customer name that is not in the customer list.
        Assert.Contains("错误！数量无效的数值格式！", b.Submit(Dir + "N47_Project_Insert.aspx", "btnSubmit", ("txtp_name", "x"), ("txtp_customer", customer), ("txtp_quantity", "十")));
        Assert.Contains("当前客户不存在客户列表中", b.Submit(Dir + "N47_Project_Insert.aspx", "btnSubmit", ("txtp_name", "x"), ("txtp_customer", "某客户")));

        // The planner is both the order taker and the planner; list_ImageText takes
        // comma-separated user ids, so two image-text records are expected for writer and planner.
        string id = AddProject(b, "画册" + tag, customer, ("ddlp_orderTakers", planner), ("txt_Dispatch", "2030-01-02 15"),
            ("cbP_needPlanner", "on"), ("list_Planner", planner), ("cbP_needImageText", "on"), ("list_ImageText", writer + "," + planner), ("txtp_design", "<p>烫金封面</p>"));
        // The design text is stored exactly as posted, markup included.
        Assert.Equal("<p>烫金封面</p>", site.Sql("select p_design from N47_Project where p_id=@p", ("@p", Guid.Parse(id))));
        Assert.Equal(1, Convert.ToInt32(site.Sql("select count(*) from N47_Planner where pl_pid=@p", ("@p", Guid.Parse(id)))));
        // One image-text row per id in the comma-separated list: writer and planner give 2.
        Assert.Equal(2, Convert.ToInt32(site.Sql("select count(*) from N47_ImageText where it_pid=@p", ("@p", Guid.Parse(id)))));

        // The filter pairs the tag with the p_march status flag; Single proves the new project
        // matches that status.
        var row = Rows(b, ("p_name", tag), ("p_march", "true")).Single();
        Assert.Equal("项目客户" + tag, row.GetProperty("p_customer").GetString());
        // The list shows the order taker's display name, which the assertion expects to be 员工
        // followed by the login.
        Assert.Equal("员工pl" + tag, row.GetProperty("p_orderTakers").GetString());
        // 100 × 2.5 = 250, formatted with two decimals.
        Assert.Equal("250.00", row.GetProperty("p_sumPrice").GetString());
        Assert.True(row.GetProperty("p_march").GetBoolean());
        Assert.Empty(Rows(b, ("p_name", tag), ("p_notPlan", "true")));
        Assert.Empty(Rows(b, ("p_name", tag), ("p_complete", "true")));
        // c_name filters on the customer's name, and p_complete "no" keeps projects not yet
        // complete.
        Assert.Single(Rows(b, ("c_name", "项目客户" + tag), ("p_complete", "no")));
        // p_user matches projects where the user holds any role: the writer is only in the
        // image-text list, yet the project is found.
        Assert.Single(Rows(b, ("p_user", writer)));

        // The hub page for the administrator offers the Insert link, the user query panel and
        // turns on the price columns in its script.
        string hub = b.Get("SB/admin/N47_Project.aspx");
        Assert.Contains("N47_Project_Insert.aspx", hub);
        Assert.Contains("UserQueryPanel", hub);
        Assert.Contains("price = true", hub);
    }

    [Fact]
    public void Edit_a_project_and_reassign_its_staff()
    {
        var b = Browser.LoggedIn(site);
        string tag = Tag(), customer = AddCustomer(b, "改项目客户" + tag);
        string u1 = Browser.AddUser(site, "e1" + tag), u2 = Browser.AddUser(site, "e2" + tag);
        // u1 is both planner and servicer, so the edit below can change one role and drop the
        // other.
        string id = AddProject(b, "海报" + tag, customer, ("cbP_needPlanner", "on"), ("list_Planner", u1), ("cbP_needServicer", "on"), ("list_Servicer", u1));

        string form = b.Get(Dir + "N47_Project_Edit.aspx?id=" + id);
        Assert.Contains("海报" + tag, form);
        Assert.Contains("data-filebrowser", form);
        // Only the listed fields are changed; quantity 20 with the kept unit price 2.5 gives the
        // 50.00 sum below. The null value for the servicer box leaves it unticked, which removes
        // the project's servicer records.
        string html = b.Submit(Dir + "N47_Project_Edit.aspx?id=" + id, "btnSubmit", ("txtp_name", "海报改" + tag), ("txtp_quantity", "20"),
            ("list_Planner", u2), ("cbP_needServicer", null), ("txtp_design", "<p>红色</p>"));
        Assert.Contains("window.close();window.opener.reload();", html);

        var row = Rows(b, ("p_id", id)).Single();
        Assert.Equal("海报改" + tag, row.GetProperty("p_name").GetString());
        Assert.Equal("50.00", row.GetProperty("p_sumPrice").GetString());
        var g = Guid.Parse(id);
        // The planner list now holds only u2, so its single row carries u2's id.
        Assert.Equal(u2, site.Sql("select pl_uid from N47_Planner where pl_pid=@p", ("@p", g)).ToString());
        Assert.Equal(0, Convert.ToInt32(site.Sql("select count(*) from N47_Servicer where s_pid=@p", ("@p", g))));
        Assert.Equal("<p>红色</p>", site.Sql("select p_design from N47_Project where p_id=@p", ("@p", g)));
        // A unit price that is not a number is refused with the format error text.
        Assert.Contains("错误！单价无效的格式！", b.Submit(Dir + "N47_Project_Edit.aspx?id=" + id, "btnSubmit", ("txtp_unitPrice", "贵")));
        // Without an id the Edit page answers with plain text instead of the form.
        Assert.Equal("无效参数！", b.Get(Dir + "N47_Project_Edit.aspx"));
    }

    [Fact]
    public void Role_1_sees_prices_on_own_projects_only_and_staff_only_their_projects()
    {
        var admin = Browser.LoggedIn(site);
        string tag = Tag(), customer = AddCustomer(admin, "范围客户" + tag);
        // A role-1 user logs in with the password "pw", as do all users made in these tests.
        Browser.AddUser(site, "sys" + tag, role: 1);
        string staff = Browser.AddUser(site, "st" + tag);
        var sys = Browser.LoggedIn(site, "sys" + tag, "pw");
        string own = AddProject(sys, "自建" + tag, customer);
        string other = AddProject(admin, "他建" + tag, customer, ("cbP_needServicer", "on"), ("list_Servicer", staff));

        // Both tagged projects are visible to the role-1 user, keyed by id so each can be checked
        // on its own.
        var rows = Rows(sys, ("p_name", tag)).ToDictionary(r => r.GetProperty("id").GetString());
        Assert.Equal(2, rows.Count);
        Assert.Equal("2.50", rows[own].GetProperty("p_unitPrice").GetString());
        // The unit price is left out of the row entirely, not sent empty, for a project this user
        // did not create; isEdit follows the same split.
        Assert.False(rows[other].TryGetProperty("p_unitPrice", out _));
        Assert.True(rows[own].GetProperty("isEdit").GetBoolean());
        Assert.False(rows[other].GetProperty("isEdit").GetBoolean());

        var st = Browser.LoggedIn(site, "st" + tag, "pw");
        // The staff user sees only the project where they are the servicer; the one they have no
        // role on is filtered out.
        var mine = Rows(st, ("p_name", tag)).Single();
        Assert.Equal(other, mine.GetProperty("id").GetString());
        // Staff rows carry no sum price either.
        Assert.False(mine.TryGetProperty("p_sumPrice", out _));
        string hub = st.Get("SB/admin/N47_Project.aspx");
        Assert.DoesNotContain("UserQueryPanel", hub);
        Assert.DoesNotContain("N47_Project_Insert.aspx", hub);
        // For staff the hub hides the query panel and the Insert link and turns the price columns
        // off.
        Assert.Contains("price = false", hub);
    }

    [Fact]
    public void A_staff_user_takes_work_on_an_open_project()
    {
        var admin = Browser.LoggedIn(site);
        string tag = Tag(), customer = AddCustomer(admin, "接单客户" + tag);
        string staff = Browser.AddUser(site, "wk" + tag), other = Browser.AddUser(site, "ot" + tag);
        // Photography is asked for but nobody is listed, so that role is open; the planner role is
        // already filled by the other user.
        string id = AddProject(admin, "名片" + tag, customer, ("cbP_needPhote", "on"), ("cbP_needPlanner", "on"), ("list_Planner", other));

        var st = Browser.LoggedIn(site, "wk" + tag, "pw");
        Assert.Contains("p_AllowWork", st.Get("SB/admin/N47_WorkProjects.aspx"));
        // The default list holds only projects the user works on, so it is empty until the user
        // takes a role.
        Assert.Empty(Rows(st, ("p_name", tag)));
        // all=1 with p_AllowWork lists projects that still have an open role.
        Assert.Single(Rows(st, ("all", "1"), ("p_AllowWork", "true"), ("p_name", tag)));
        string form = st.Get(Dir + "N47_ProjectWork.aspx?id=" + id);
        // The design box is disabled because its role is filled, while the photography box stays
        // enabled; the pattern needs "disabled" after the id within the same tag.
        Assert.Matches("id=\"sheji\"[^>]*disabled", form);
        Assert.DoesNotMatch("id=\"sheying\"[^>]*disabled", form);

        // Ticking the photography box claims that role: the photographer row gets the staff user's
        // id.
        Assert.Contains("window.close();window.opener.reload();", st.Submit(Dir + "N47_ProjectWork.aspx?id=" + id, "btnSubmit", ("sheying", "on")));
        Assert.Equal(staff, site.Sql("select pr_uid from N47_Photographer where pr_pid=@p", ("@p", Guid.Parse(id))).ToString());
        // With its last open role taken, the project leaves the open-work list and appears in the
        // user's own list.
        Assert.Empty(Rows(st, ("all", "1"), ("p_AllowWork", "true"), ("p_name", tag)));
        Assert.Single(Rows(st, ("p_name", tag)));
        // Without an id the work page answers with plain text.
        Assert.Equal("无效参数", st.Get(Dir + "N47_ProjectWork.aspx"));
    }

    [Fact]
    public void The_job_ticket_shows_the_project_and_its_logo_can_be_replaced()
    {
        var b = Browser.LoggedIn(site);
        string tag = Tag(), customer = AddCustomer(b, "工单客户" + tag), staff = Browser.AddUser(site, "tk" + tag);
        string id = AddProject(b, "台历" + tag, customer, ("txtp_linkman", "王五"), ("txt_Program", "2030-03-04 09"),
            ("cbP_needImageText", "on"), ("list_ImageText", staff), ("cbP_needPlanner", "on"), ("list_Planner", staff));
        string ticket = b.Get(Dir + "N47_Project_Print.aspx?pid=" + id);
        // The ticket shows the name, customer, contact, programme time and spec of the project.
        foreach (string s in new[] { "台历" + tag, "工单客户" + tag, "王五", "2030-03-04 09", "A4" }) Assert.Contains(s, ticket);
        // The administrator's ticket carries a file input for replacing the logo.
        Assert.Contains("type=\"file\"", ticket);
        // 未完成: ticked for the roles whose records are not complete yet (image-text, design), not for roles without any
        foreach (var (box, open) in new[] { ("cbTw", true), ("cbsj", true), ("cbsy", false), ("cbyw", false) })
            Assert.Equal(open, Regex.IsMatch(ticket, "id=\"" + box + "\"[^>]*checked"));

        byte[] gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");
        // The same bytes are refused under a .png name, so the check is made on the file name's
        // extension.
        Assert.Contains("请上传.gif类型图片！", b.Upload(Dir + "N47_Project_Print.aspx?pid=" + id, "btnUpload", "FileUpload", "logo.png", gif));
        b.Upload(Dir + "N47_Project_Print.aspx?pid=" + id, "btnUpload", "FileUpload", "logo.gif", gif);
        // The accepted upload is written to a fixed path under CALDATO, so each upload replaces
        // the last; its first six characters are compared.
        Assert.Equal("GIF89a", b.Get("CALDATO/admin/N47_Project/logo.gif")[..6]);

        var st = Browser.LoggedIn(site, "tk" + tag, "pw");
        // A staff user's ticket has no upload input.
        Assert.DoesNotContain("type=\"file\"", st.Get(Dir + "N47_Project_Print.aspx?pid=" + id));
    }

    [Fact]
    public void Both_monthly_reports_list_the_months_projects_up_to_its_last_evening()
    {
        var b = Browser.LoggedIn(site);
        string tag = Tag(), customer = AddCustomer(b, "月报客户" + tag), u = Browser.AddUser(site, "mr" + tag);
        string busy = AddProject(b, "在做" + tag, customer, ("cbP_needPlanner", "on"), ("list_Planner", u), ("ddlp_orderTakers", u));
        string done = AddProject(b, "做完" + tag, customer);
        // The creation dates are moved straight in the database to the first instant and the last
        // half hour of February 2019, so both ends of the month are covered.
        foreach (var (id, when) in new[] { (busy, "2019-02-01 00:00:00"), (done, "2019-02-28 23:30:00") })
            site.Sql("update N47_Project set p_cdate='" + when + "' where p_id=@p", ("@p", Guid.Parse(id)));

        // The button name is posted as the page spells it.
        string month = b.Submit(Dir + "N47_Project_MonthStatistics.aspx", "btnSumbit", ("txtDate", "2019-02"));
        Assert.Contains("2019年02月", month);
        Assert.Contains("在做" + tag, month);
        Assert.Contains("做完" + tag, month);
        Assert.Contains("员工mr" + tag, month);
        // The busy project, whose planner record is not complete, is shown as still in progress.
        Assert.Contains("进行中", month);
        Assert.Contains("无效的日期格式！", b.Submit(Dir + "N47_Project_MonthStatistics.aspx", "btnSumbit", ("txtDate", "二月")));

        // The amount report lists the project with no open staff records, with its 250.00 total,
        // and leaves out the busy one.
        string amount = b.Submit(Dir + "N47_ProjectAmountStatistics.aspx", "btnSumbit", ("txtDate", "2019-02"));
        Assert.Contains("做完" + tag, amount);
        Assert.Contains("250.00", amount);
        Assert.DoesNotContain("在做" + tag, amount);
    }

    [Fact]
    public void Delete_a_project_but_not_one_with_staff_nor_a_customer_still_used()
    {
        var b = Browser.LoggedIn(site);
        string tag = Tag(), customer = AddCustomer(b, "删项目客户" + tag), u = Browser.AddUser(site, "dl" + tag);
        string plain = AddProject(b, "单页" + tag, customer);
        string staffed = AddProject(b, "手册" + tag, customer, ("cbP_needPlanner", "on"), ("list_Planner", u));

        // A staff user gets the plain text refusal instead of JSON, so Post is used and the body
        // compared whole.
        Assert.Equal("你无权访问该页面！", Browser.LoggedIn(site, "dl" + tag, "pw").Post(Dir + "N47_Project_Delete.aspx", ("deleteKey", plain))); // admins only
        Assert.Equal("已删除该项!", b.Json(Dir + "N47_Project_Delete.aspx", ("deleteKey", plain)).GetProperty("data").GetString());
        // The staffed project is refused because its planner record still refers to it, and it
        // stays in the list.
        Assert.Equal(" 删除操作失败！是否存在关联信息！", b.Json(Dir + "N47_Project_Delete.aspx", ("deleteKey", staffed)).GetProperty("data").GetString());
        Assert.Equal(staffed, Rows(b, ("p_name", tag)).Single().GetProperty("id").GetString());
        // The customer cannot be deleted while the staffed project still refers to it.
        Assert.Contains("是否存在关联信息", b.Json("SB/admin/N47_Customer/N47_Customer_Delete.aspx", ("deleteKey", customer)).GetProperty("data").GetString());
    }
}
