/*
 * End-to-end tests of the customer and user admin pages, run against the shared site through
 * Browser. Each test makes its records unique with a short Guid fragment in names or logins, so
 * tests can share one database and find their own rows through the Dataview JSON lists filtered on
 * that fragment. Inserts and edits go through the WebForms pages with Submit, lists and deletes
 * through Json posts, and permission checks log in as a separately created user.
 */
using System;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace SB.Tests;

/// <summary>
/// Tests in the "site" collection share one SiteFixture, and xUnit does not run them in parallel
/// with each other.
/// </summary>
[Collection("site")]
public class CustomerTests(SiteFixture site)
{
    const string Dataview = "SB/admin/N47_Customer/N47_Customer_Dataview.aspx";

    /// <summary>
    /// Saves through the insert page's btnClose, checks the close-and-reload script the page
    /// answers with, then looks the new id up by name; rows[0] assumes the name is unique, which
    /// the Guid tag in every caller gives.
    /// </summary>
    static string AddCustomer(Browser b, string name)
    {
        string html = b.Submit("SB/admin/N47_Customer/N47_Customer_Insert.aspx", "btnClose", ("txtc_name", name), ("txtc_linkman", "李四"), ("txtc_tel", "0755-1"));
        Assert.Contains("window.close();window.opener.reload('last');", html);
        return b.Json(Dataview, ("page", "1"), ("rows", "10"), ("c_name", name)).GetProperty("rows")[0].GetProperty("id").GetString();
    }

    [Fact]
    public void Add_search_and_page_customers()
    {
        var b = Browser.LoggedIn(site);
        // Six hex characters of a new Guid keep these names apart from other tests' rows.
        string tag = Guid.NewGuid().ToString("N")[..6];
        foreach (string n in new[] { "甲", "乙", "丙" }) AddCustomer(b, "客户" + tag + n);
        // With 2 rows a page, three matching customers leave one row on page 2 while total still
        // counts 3; the assertion expects insert order, so the last added, 丙, is the one alone
        // there.
        var page2 = b.Json(Dataview, ("page", "2"), ("rows", "2"), ("c_name", "客户" + tag));
        Assert.Equal(3, page2.GetProperty("total").GetInt32());
        Assert.Equal("客户" + tag + "丙", page2.GetProperty("rows")[0].GetProperty("c_name").GetString());
        Assert.Equal(1, page2.GetProperty("rows").GetArrayLength());

        // 51 characters is one past the limit; btnSubmit is used and the answer is the refused
        // form carrying the length message.
        string tooLong = b.Submit("SB/admin/N47_Customer/N47_Customer_Insert.aspx", "btnSubmit", ("txtc_name", new string('名', 51)));
        Assert.Contains("客户名称最多只能填写50个字符！当前51字符", tooLong);
    }

    [Fact]
    public void Edit_a_customer()
    {
        var b = Browser.LoggedIn(site);
        string name = "待改客户" + Guid.NewGuid().ToString("N")[..6];
        string id = AddCustomer(b, name);
        Assert.Contains(name, b.Get("SB/admin/N47_Customer/N47_Customer_Edit.aspx?id=" + id));
        string html = b.Submit("SB/admin/N47_Customer/N47_Customer_Edit.aspx?id=" + id, "btnSubmit", ("txtc_name", name + "改"), ("txtc_address", "深圳市南山区"));
        Assert.Contains("window.close();window.opener.reload();", html);
        var row = b.Json(Dataview, ("page", "1"), ("rows", "10"), ("c_id", id)).GetProperty("rows")[0];
        Assert.Equal(name + "改", row.GetProperty("c_name").GetString());
        Assert.Equal("深圳市南山区", row.GetProperty("c_address").GetString());
        // Without an id the edit page answers with the invalid-parameter text alone.
        Assert.Equal("无效参数！", b.Get("SB/admin/N47_Customer/N47_Customer_Edit.aspx"));

        string login = "ce" + Guid.NewGuid().ToString("N")[..6];
        Browser.AddUser(site, login, role: 1); // the list gives a role-1 user no 编辑: the page refuses them too
        // A new Browser logs in as that user, so the refusal comes from that user's own session
        // and role.
        Assert.Equal("你无权访问该页面！", Browser.LoggedIn(site, login, "pw").Get("SB/admin/N47_Customer/N47_Customer_Edit.aspx?id=" + id));
    }

    [Fact]
    public void Delete_one_customer_and_a_list()
    {
        var b = Browser.LoggedIn(site);
        string tag = "删" + Guid.NewGuid().ToString("N")[..6];
        string a = AddCustomer(b, tag + "A"), c = AddCustomer(b, tag + "B"), d = AddCustomer(b, tag + "C");
        // deleteKey removes one row by id, while deleteList takes a comma-separated list and
        // answers with the count deleted, 2 here.
        var one = b.Json("SB/admin/N47_Customer/N47_Customer_Delete.aspx", ("deleteKey", a));
        Assert.Equal("已删除该项!", one.GetProperty("data").GetString());
        var list = b.Json("SB/admin/N47_Customer/N47_Customer_Delete.aspx", ("deleteList", c + "," + d));
        Assert.Equal(2, list.GetProperty("data").GetInt32());
        Assert.Equal(0, b.Json(Dataview, ("page", "1"), ("rows", "10"), ("c_name", tag)).GetProperty("total").GetInt32());
        // An empty list is refused with a message rather than a count of 0.
        Assert.Equal("抱歉 无效的参数！", b.Json("SB/admin/N47_Customer/N47_Customer_Delete.aspx", ("deleteList", "")).GetProperty("data").GetString());
    }

    [Fact]
    public void The_customer_picker_lists_every_customer()
    {
        var b = Browser.LoggedIn(site);
        string name = "选择客户" + Guid.NewGuid().ToString("N")[..6];
        string id = AddCustomer(b, name);
        // The combo data is a plain JSON array fetched with GET, not a paged object with rows and
        // total.
        var all = JsonDocument.Parse(b.Get("SB/admin/N47_Customer/N47_Customer_ComboData.aspx")).RootElement;
        var row = all.EnumerateArray().Single(r => r.GetProperty("id").GetString() == id);
        Assert.Equal(name, row.GetProperty("c_name").GetString());
        Assert.Equal("李四", row.GetProperty("c_linkman").GetString());
    }
}

[Collection("site")]
public class UserTests(SiteFixture site)
{
    /// <summary>
    /// Every user this class adds is created through Browser.AddUser, which logs in as the
    /// administrator each time.
    /// </summary>
    const string Dataview = "SB/admin/N47_User/N47_User_Dataview.aspx";

    [Fact]
    public void A_user_added_with_role_1_logs_in_and_sees_the_business_menu()
    {
        string login = "biz" + Guid.NewGuid().ToString("N")[..6];
        Browser.AddUser(site, login, role: 1);
        string menu = Browser.LoggedIn(site, login, "pw").Get("SB/admin/index/index.aspx");
        Assert.Contains("N47_Customer.aspx", menu);
        Assert.Contains("N47_WorkProjects.aspx", menu);
        // The role-1 menu lacks the user page and backup, both of which LoginTests finds in the
        // administrator's menu.
        Assert.DoesNotContain("N47_User.aspx", menu);
        Assert.DoesNotContain("backup.aspx", menu);
        // the password is kept as a salted hash: the same password is stored differently for another user
        string other = "biz" + Guid.NewGuid().ToString("N")[..6];
        Browser.AddUser(site, other, role: 1);
        Assert.NotEqual(site.Sql("select u_pass from N47_User where u_user=@u", ("@u", login)), site.Sql("select u_pass from N47_User where u_user=@u", ("@u", other)));
    }

    [Fact]
    public void List_edit_and_delete_users()
    {
        var b = Browser.LoggedIn(site);
        string login = "usr" + Guid.NewGuid().ToString("N")[..6];
        string id = Browser.AddUser(site, login);
        // Passing null for cbu_isLogin drops the checkbox from the post, which unticks it; the
        // list then reports u_isLogin as the string "False".
        string html = b.Submit("SB/admin/N47_User/N47_User_Edit.aspx?id=" + id, "btnSubmit", ("txtu_name", "赵六"), ("cbu_isLogin", null));
        Assert.Contains("window.close();window.opener.reload();", html);
        var row = b.Json(Dataview, ("page", "1"), ("rows", "10"), ("u_user", login)).GetProperty("rows")[0];
        Assert.Equal("赵六", row.GetProperty("u_name").GetString());
        Assert.Equal("False", row.GetProperty("u_isLogin").GetString());
        // A new Browser, with no session, tries the login that was just disallowed.
        Assert.Contains("该账户不允许登录后台！", new Browser(site).Submit("SB/login/SysLogin.aspx", "btnLogin", ("txtUser", login), ("txtPass", "pw")));

        // Reusing a login that already exists is refused on the insert page.
        Assert.Contains("登录名已存在请重新填写！", b.Submit("SB/admin/N47_User/N47_User_Insert.aspx", "btnSubmit", ("txtu_user", login), ("txtu_pass", "x")));
        // User delete answers with a state field, not the data field the customer delete gives.
        Assert.Equal(1, b.Json("SB/admin/N47_User/N47_User_Delete.aspx", ("deleteKey", id)).GetProperty("state").GetInt32());
        Assert.Equal(0, b.Json(Dataview, ("page", "1"), ("rows", "10"), ("u_user", login)).GetProperty("total").GetInt32());
        var names = JsonDocument.Parse(b.Get("SB/admin/N47_User/N47_User_ComboData.aspx")).RootElement;
        // The combo list must still hold the name 管理员 after the delete.
        Assert.Contains(names.EnumerateArray(), r => r.GetProperty("u_name").GetString() == "管理员");
    }
}
