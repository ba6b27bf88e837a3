/*
 * Tests of logging in, the menu the administrator gets, the redirect for visitors without a
 * session, logging out, and changing name and password. A new Browser is a visitor with no
 * session, while Browser.LoggedIn logs in and checks that the answer links to Exit.aspx.
 */
using Xunit;

namespace SB.Tests;

[Collection("site")]
public class LoginTests(SiteFixture site)
{
    [Fact]
    public void Login_with_the_right_password_opens_the_menu_and_a_wrong_one_is_refused()
    {
        var b = new Browser(site);
        string wrong = b.Submit("SB/login/SysLogin.aspx", "btnLogin", ("txtUser", "admin"), ("txtPass", "nope"));
        Assert.Contains("用户名或密码错误！", wrong);
        Assert.DoesNotContain("Exit.aspx", wrong);

        string menu = b.Submit("SB/login/SysLogin.aspx", "btnLogin", ("txtUser", "admin"), ("txtPass", "admin"));
        foreach (string page in new[] { "N47_Project.aspx", "N47_Customer.aspx", "N47_DeliveryNote.aspx", "N47_PrintForm.aspx", "N47_Project_MonthStatistics.aspx",
            "N47_ProjectAmountStatistics.aspx", "N47_UserTaskCompleteStatistics.aspx", "N47_User.aspx", "backup.aspx", "UpdatePassword.aspx" })
            Assert.Contains(page, menu);
        // The administrator's menu lacks N47_WorkProjects.aspx, which the role-1 menu in UserTests
        // has.
        Assert.DoesNotContain("N47_WorkProjects.aspx", menu);
    }

    [Fact]
    public void A_page_reached_without_login_sends_the_visitor_to_the_login_page()
    {
        var b = new Browser(site);
        string html = b.Get("SB/admin/N47_Customer.aspx");
        Assert.Contains("你还未登录或登录已超时！！", html);
        Assert.Equal("utf-8", b.CharSet); // the script answer has no <meta charset>: without it the browser guesses windows-1252
        Assert.Contains("/SB/login/SysLogin.aspx", html);
    }

    [Fact]
    public void Log_out_ends_the_session()
    {
        var b = Browser.LoggedIn(site);
        // Exit answers with a script sending the top window to the login page, and the same
        // Browser's session is refused afterwards.
        Assert.Contains("top.location.href='/SB/login/SysLogin.aspx'", b.Get("SB/admin/index/Exit.aspx"));
        Assert.Contains("你还未登录或登录已超时", b.Get("SB/admin/index/index.aspx"));
    }

    [Fact]
    public void Change_password_then_log_in_with_the_new_name_and_password()
    {
        // The user is written straight to the table with a stored password value that the test
        // then logs in with as "admin".
        site.Sql("INSERT INTO N47_User (u_id, u_name, u_user, u_pass, u_isLogin, u_isAdmin, u_role) VALUES (@id, N'张三', N'pwduser', @pass, 1, 0, 0)",
            ("@id", System.Guid.NewGuid()), ("@pass", "x7LqG/OcM/bUa578nH5GXjKaM27VyqwRNPwjS6X2U4vsfQ7U6ooBdtId+cbeGHEV"));
        var b = Browser.LoggedIn(site, "pwduser", "admin");
        // A wrong old password gives state -1 and the login error message.
        var wrong = b.Json("SB/admin/index/UpdatePassword.aspx", ("oldName", "pwduser"), ("oldPassword", "bad"), ("newName", "pwduser2"), ("newPassword", "x1"), ("newPasswordTow", "x1"));
        Assert.Equal(-1, wrong.GetProperty("state").GetInt32());
        Assert.Equal("用户名或密码错误！", wrong.GetProperty("msg").GetString());
        var taken = b.Json("SB/admin/index/UpdatePassword.aspx", ("oldName", "pwduser"), ("oldPassword", "admin"), ("newName", "admin"), ("newPassword", "x1"), ("newPasswordTow", "x1"));
        Assert.Equal("新用户名称已存在请重新填写！", taken.GetProperty("msg").GetString());

        // Success renames the account and sets the new password; the old name and password then
        // fail on a new login.
        var ok = b.Json("SB/admin/index/UpdatePassword.aspx", ("oldName", "pwduser"), ("oldPassword", "admin"), ("newName", "pwduser2"), ("newPassword", "新密码1"), ("newPasswordTow", "新密码1"));
        Assert.Equal(1, ok.GetProperty("state").GetInt32());
        Assert.Contains("Exit.aspx", Browser.LoggedIn(site, "pwduser2", "新密码1").Get("SB/admin/index/index.aspx"));
        Assert.Contains("用户名或密码错误！", new Browser(site).Submit("SB/login/SysLogin.aspx", "btnLogin", ("txtUser", "pwduser"), ("txtPass", "admin")));
    }
}
