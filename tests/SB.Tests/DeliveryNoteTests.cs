/*
 * End-to-end tests of delivery notes and print forms. Customers and projects are inserted straight
 * into the database through site.Sql, since notes and forms only need rows to point at; the notes
 * and forms themselves go through the pages. A note's lines travel as a JSON array in the hidden
 * hfoption field, built by Lines, and Render runs a refused page in Chromium to check the lines
 * its scripts rebuild. PrintFormTests reuses the internal Customer and Project helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Xunit;

namespace SB.Tests;

[Collection("site")]
public class DeliveryNoteTests(SiteFixture site)
{
    const string Dir = "SB/admin/N47_DeliveryNote/", Dataview = Dir + "N47_DeliveryNote_Dataview.aspx";

    /// <summary>
    /// Inserts a customer with only id and name, and returns the id as a Guid string, the form used
    /// in ddldn_customer and in the list filters.
    /// </summary>
    internal static string Customer(SiteFixture site, string name)
    {
        var id = Guid.NewGuid();
        site.Sql("INSERT INTO N47_Customer (c_id, c_name) VALUES (@id, @n)", ("@id", id), ("@n", name));
        return id.ToString();
    }

    /// <summary>
    /// Inserts a project for the customer with fixed values: specification A4, quantity 500 and
    /// technology 覆膜, which the print form page later copies into txtpf_other; the customer string
    /// must parse as a Guid.
    /// </summary>
    internal static string Project(SiteFixture site, string name, string customer)
    {
        var id = Guid.NewGuid();
        site.Sql("INSERT INTO N47_Project (p_id, p_name, p_customer, p_uid, p_cdate, p_spe, p_quantity, p_technology, p_needPlanner, p_needImageText, p_needPhote, p_needServicer) "
            + "VALUES (@id, @n, @c, @u, @d, 'A4', 500, '覆膜', 0, 0, 0, 0)",
            ("@id", id), ("@n", name), ("@c", new Guid(customer)), ("@u", new Guid("9362790c-724c-440c-815d-68004aab9fa6")), ("@d", DateTime.Now));
        return id.ToString();
    }

    /// <summary>
    /// Serialises lines to the JSON the note pages read from hfoption: each id is a project id and
    /// index counts from 1, so two lines get indexes 1 and 2; unit is always 本.
    /// </summary>
    static string Lines(params (string pid, string spe, int number, decimal price)[] lines) =>
        JsonSerializer.Serialize(lines.Select((l, i) => new { id = l.pid, index = i + 1, l.spe, unit = "本", l.number, l.price }));

    // a customer, two of its projects and a note holding both: 2 x 3.5 + 3 x 10 = 37
    (string customer, string p1, string p2, string note) AddNote(Browser b, string tag)
    {
        string c = Customer(site, "收货" + tag), p1 = Project(site, "画册" + tag, c), p2 = Project(site, "海报" + tag, c);
        // The customer is chosen by id in the drop-down and the lines go in hfoption, replacing
        // whatever the page rendered there.
        string html = b.Submit(Dir + "N47_DeliveryNote_Insert.aspx", "btnClose", ("ddldn_customer", c), ("txtdn_address", "深圳市福田区"),
            ("txtdn_delivery", "印务部"), ("hfoption", Lines((p1, "A4", 2, 3.5m), (p2, "A2", 3, 10m))));
        Assert.Contains("window.close();window.opener.reload('last');", html);
        // Filtering on the new customer leaves only this note, so rows[0] is the one just saved.
        var rows = b.Json(Dataview, ("page", "1"), ("rows", "10"), ("dn_customer", c)).GetProperty("rows");
        return (c, p1, p2, rows[0].GetProperty("id").GetString());
    }

    [Fact]
    public void Add_a_note_with_two_lines_find_it_by_project_and_print_it()
    {
        var b = Browser.LoggedIn(site);
        string tag = Guid.NewGuid().ToString("N")[..6];
        var (c, p1, p2, id) = AddNote(b, tag);
        // Searching by the second project's id finds the note through its lines; Single fails if
        // the note is listed more than once.
        var row = b.Json(Dataview, ("page", "1"), ("rows", "10"), ("pid", p2)).GetProperty("rows").EnumerateArray().Single();
        Assert.Equal(id, row.GetProperty("id").GetString());
        Assert.Equal("收货" + tag, row.GetProperty("dn_customer").GetString());
        // dn_uid is listed as the saving user's name, here the administrator's.
        Assert.Equal("管理员", row.GetProperty("dn_uid").GetString());
        Assert.Equal("深圳市福田区", row.GetProperty("dn_address").GetString());
        Assert.Contains("var pid = '" + p1 + "'", b.Get("SB/admin/N47_DeliveryNote.aspx?pid=" + p1));

        string print = b.Get(Dir + "N47_DeliveryNote_Print.aspx?id=" + id);
        Assert.Contains("画册" + tag, print);
        Assert.Contains("海报" + tag, print);
        // 30.00 is the second line, 3 x 10; the total 37.00 and its amount in Chinese capitals
        // follow from the sum given above AddNote.
        Assert.Contains("30.00", print);
        Assert.Contains("￥37.00", print);
        Assert.Contains("叁拾柒元整", print);
        Assert.Contains("印务部", print);

        // 101 characters is one past the address limit.
        string tooLong = b.Submit(Dir + "N47_DeliveryNote_Insert.aspx", "btnSubmit", ("ddldn_customer", c), ("txtdn_address", new string('址', 101)),
            ("hfoption", Lines((p1, "A4", 2, 3.5m), (p2, "A2", 3, 10m))));
        Assert.Contains("地址最多只能填写100个字符！当前101字符", tooLong);
        // the refused page still shows the lines the user picked, so that the corrected save keeps them
        string dom = b.Render(Dir + "N47_DeliveryNote_Insert.aspx", tooLong);
        // The rendered DOM is checked, not the served HTML, because the line rows are built by the
        // page's scripts from hfoption.
        Assert.Contains("<tr data-id=\"" + p1 + "\">", dom);
        Assert.Contains("<tr data-id=\"" + p2 + "\">", dom);
        // A number that isn't numeric makes the save fail with an error rather than a length
        // message.
        string badLine = b.Submit(Dir + "N47_DeliveryNote_Insert.aspx", "btnSubmit", ("ddldn_customer", c), ("hfoption", "[{\"id\":\"" + p1 + "\",\"index\":1,\"spe\":\"\",\"unit\":\"\",\"number\":\"x\",\"price\":1}]"));
        Assert.Contains("错误！保存失败", badLine);
    }

    [Fact]
    public void Edit_a_note_down_to_one_line()
    {
        var b = Browser.LoggedIn(site);
        string tag = Guid.NewGuid().ToString("N")[..6];
        var (c, p1, p2, id) = AddNote(b, tag);
        string form = b.Get(Dir + "N47_DeliveryNote_Edit.aspx?id=" + id);
        Assert.Contains("data-id=\"" + p1 + "\"", form);
        Assert.Contains("海报" + tag, form);

        // The edit is refused for a 51-character note while the lines are cut to p2 alone; the
        // rendered page must then show the posted line, not the two saved ones.
        string refused = b.Submit(Dir + "N47_DeliveryNote_Edit.aspx?id=" + id, "btnSubmit", ("txtdn_note", new string('注', 51)), ("hfoption", Lines((p2, "A2", 4, 2.25m))));
        Assert.Contains("备注最多只能填写50个字符！当前51字符", refused);
        string dom = b.Render(Dir + "N47_DeliveryNote_Edit.aspx?id=" + id, refused);
        Assert.DoesNotContain("<tr data-id=\"" + p1 + "\">", dom);
        Assert.Contains("<tr data-id=\"" + p2 + "\">", dom);
        // 4 x 2.25 = 9, so the reprint below shows ￥9.00 and 玖元整.
        string html = b.Submit(Dir + "N47_DeliveryNote_Edit.aspx?id=" + id, "btnSubmit", ("txtdn_note", "改为一行"), ("hfoption", Lines((p2, "A2", 4, 2.25m))));
        Assert.Contains("window.close();window.opener.reload();", html);
        Assert.Equal("改为一行", b.Json(Dataview, ("page", "1"), ("rows", "10"), ("dn_id", id)).GetProperty("rows")[0].GetProperty("dn_note").GetString());
        // p1 is no longer in any line of this note, so searching by it finds nothing.
        Assert.Equal(0, b.Json(Dataview, ("page", "1"), ("rows", "10"), ("pid", p1)).GetProperty("total").GetInt32());
        string print = b.Get(Dir + "N47_DeliveryNote_Print.aspx?id=" + id);
        Assert.DoesNotContain("画册" + tag, print);
        Assert.Contains("￥9.00", print);
        Assert.Contains("玖元整", print);
        Assert.Equal("无效参数！", b.Get(Dir + "N47_DeliveryNote_Edit.aspx"));
    }

    [Fact]
    public void Delete_a_note_with_its_lines()
    {
        var b = Browser.LoggedIn(site);
        var (c, _, _, id) = AddNote(b, Guid.NewGuid().ToString("N")[..6]);
        Assert.Equal("已删除该项!", b.Json(Dir + "N47_DeliveryNote_Delete.aspx", ("deleteKey", id)).GetProperty("data").GetString());
        Assert.Equal(0, b.Json(Dataview, ("page", "1"), ("rows", "10"), ("dn_customer", c)).GetProperty("total").GetInt32());
        // Deleting a note also removes its detail rows, checked in the table itself;
        // Convert.ToInt64 accepts whichever integer type the count comes back as.
        Assert.Equal(0L, Convert.ToInt64(site.Sql("SELECT COUNT(*) FROM N47_DeliveryNoteDetails WHERE dnd_dnid = @id", ("@id", new Guid(id)))));
    }

    [Fact]
    public void Replace_the_note_logo()
    {
        var b = Browser.LoggedIn(site);
        var (_, _, _, id) = AddNote(b, Guid.NewGuid().ToString("N")[..6]);
        string print = Dir + "N47_DeliveryNote_Print.aspx?id=" + id;
        // The print page offers an upload button for the logo.
        Assert.Contains("btnUpload", b.Get(print));
        // A file named .png is refused with a message asking for a .gif image.
        Assert.Contains("请上传.gif类型图片！", b.Upload(print, "btnUpload", "FileUpload", "logo.png", new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }));
        byte[] gif = Encoding.ASCII.GetBytes("GIF89a\x01\0\x01\0\0\0\0;");
        // The upload answer is not checked; the file on disk under site.Root is compared byte for
        // byte instead.
        b.Upload(print, "btnUpload", "FileUpload", "logo.gif", gif);
        Assert.Equal(gif, File.ReadAllBytes(Path.Combine(site.Root, "web", "CALDATO", "admin", "N47_DeliveryNote", "logo.gif")));
    }
}

[Collection("site")]
public class PrintFormTests(SiteFixture site)
{
    const string Dir = "SB/admin/N47_PrintForm/", Dataview = Dir + "N47_PrintForm_Dataview.aspx";

    /// <summary>
    /// PF plus ten hex characters of a Guid gives a number no other test's form shares.
    /// </summary>
    static string Number() => "PF" + Guid.NewGuid().ToString("N")[..10];

    /// <summary>
    /// Posts the project id in hfProject instead of opening the page with ?pid=, then finds the
    /// form again by its unique number.
    /// </summary>
    string AddForm(Browser b, string pid, string number, string money)
    {
        string html = b.Submit(Dir + "N47_PrintForm_Insert.aspx", "btnClose", ("hfProject", pid), ("txtpf_number", number), ("txtpf_name", "折页"), ("txtpf_money", money));
        Assert.Contains("window.close();window.opener.reload();", html);
        return b.Json(Dataview, ("page", "1"), ("rows", "10"), ("pf_number", number)).GetProperty("rows")[0].GetProperty("id").GetString();
    }

    [Fact]
    public void Add_print_forms_for_a_project_and_list_them_with_the_sums()
    {
        var b = Browser.LoggedIn(site);
        string tag = Guid.NewGuid().ToString("N")[..6];
        string pid = DeliveryNoteTests.Project(site, "台历" + tag, DeliveryNoteTests.Customer(site, "印客" + tag));
        // Opening the insert page with ?pid= fills the name from the project and txtpf_other from
        // its technology, as set in Project.
        string form = b.Get(Dir + "N47_PrintForm_Insert.aspx?pid=" + pid);
        Assert.Contains("value=\"台历" + tag + "\" name=\"txtpf_name\"", form);
        Assert.Contains("value=\"覆膜\" name=\"txtpf_other\"", form);

        string n1 = Number(), n2 = Number();
        // btnSubmit saves and keeps the form open for another entry, and the answer no longer
        // holds n1 in a field.
        string saved = b.Submit(Dir + "N47_PrintForm_Insert.aspx?pid=" + pid, "btnSubmit", ("txtpf_number", n1), ("txtpf_money", "100.5"), ("txtpf_moneyP", "20"),
            ("ddlAddress", "快递"), ("txtpf_deliveryMode", "顺丰"));
        Assert.Contains("window.opener.reload();", saved);
        Assert.DoesNotContain("value=\"" + n1 + "\"", saved);
        AddForm(b, pid, n2, "50");
        // A number already used by another form is refused.
        Assert.Contains("该编号已存在请重新填写编号", b.Submit(Dir + "N47_PrintForm_Insert.aspx?pid=" + pid, "btnClose", ("txtpf_number", n1)));

        var list = b.Json(Dataview, ("page", "1"), ("rows", "10"), ("pf_pid", pid));
        Assert.Equal(2, list.GetProperty("total").GetInt32());
        var first = list.GetProperty("rows")[0];
        Assert.Equal("台历" + tag, first.GetProperty("pf_pid").GetString());
        // The list joins the address choice and the delivery mode with a full-width colon.
        Assert.Equal("快递：顺丰", first.GetProperty("pf_deliveryMode").GetString());
        var footer = list.GetProperty("footer")[0];
        // The footer sums the project's forms: 100.5 + 50 = 150.50, and only the first form had
        // moneyP, so 20.00.
        Assert.Contains("150.50", footer.GetProperty("pf_money").GetString());
        Assert.Contains("20.00", footer.GetProperty("pf_moneyP").GetString());
        Assert.Contains("var pid = '" + pid + "'", b.Get("SB/admin/N47_PrintForm.aspx?pid=" + pid));
    }

    [Fact]
    public void Edit_and_print_a_print_form()
    {
        var b = Browser.LoggedIn(site);
        string tag = Guid.NewGuid().ToString("N")[..6];
        string pid = DeliveryNoteTests.Project(site, "菜单" + tag, DeliveryNoteTests.Customer(site, "餐厅" + tag));
        string other = Number(), id = AddForm(b, pid, Number(), "10");
        AddForm(b, pid, other, "1");
        Assert.Contains("菜单" + tag, b.Get(Dir + "N47_PrintForm_Edit.aspx?id=" + id));

        string html = b.Submit(Dir + "N47_PrintForm_Edit.aspx?id=" + id, "btnSubmit", ("txtpf_name", "菜单改" + tag), ("txtpf_cover", "铜版纸200g"), ("txtpf_money", "88.8"));
        Assert.Contains("window.close();window.opener.reload();", html);
        var row = b.Json(Dataview, ("page", "1"), ("rows", "10"), ("pf_id", id)).GetProperty("rows")[0];
        Assert.Equal("菜单改" + tag, row.GetProperty("pf_name").GetString());
        // Money is listed with two decimals, so 88.8 becomes 88.80.
        Assert.Equal("88.80", row.GetProperty("pf_money").GetString());
        // Changing the number to one another form holds is refused on edit as on insert.
        Assert.Contains("该编号已存在请重新填写编号", b.Submit(Dir + "N47_PrintForm_Edit.aspx?id=" + id, "btnSubmit", ("txtpf_number", other)));

        string print = b.Get(Dir + "N47_PrintForm_Print.aspx?id=" + id);
        Assert.Contains("<title>印刷单 菜单改" + tag + "</title>", print);
        Assert.Contains("铜版纸200g", print);
        // The print page doesn't show the money.
        Assert.DoesNotContain("88.8", print);
        // Without an id the print page answers with its message alone.
        Assert.Equal("无效的参数！", b.Get(Dir + "N47_PrintForm_Print.aspx"));
    }

    [Fact]
    public void Delete_print_forms()
    {
        var b = Browser.LoggedIn(site);
        string tag = Guid.NewGuid().ToString("N")[..6];
        string pid = DeliveryNoteTests.Project(site, "名片" + tag, DeliveryNoteTests.Customer(site, "名片客户" + tag));
        string a = AddForm(b, pid, Number(), "1"), c = AddForm(b, pid, Number(), "2");
        // Deleting a list answers with the count deleted, 2 here.
        Assert.Equal(2, b.Json(Dir + "N47_PrintForm_Delete.aspx", ("deleteList", a + "," + c)).GetProperty("data").GetInt32());
        Assert.Equal(0, b.Json(Dataview, ("page", "1"), ("rows", "10"), ("pf_pid", pid)).GetProperty("total").GetInt32());
    }
}
