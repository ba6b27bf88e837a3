/*
 * Drives the site over HTTP the way a user's browser would, for the tests. One HttpClient with its
 * own cookie container carries the session from a login through every later call. Get and Post go
 * through Send, which records the status and charset of the last answer. Submit and Upload first
 * GET a page, scrape its form fields with regular expressions and post them back to the form's
 * action, so WebForms state in hidden fields travels with each postback. LoggedIn and AddUser
 * build on these for common steps, and Render hands a fetched page to a headless Chromium run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace SB.Tests;

/// <summary>A user's browser: keeps the cookies, gets pages and posts WebForms forms back with their hidden fields.</summary>
public sealed class Browser
{
    /// <summary>
    /// Each Browser has its own client and cookie container, so separate instances act as separate
    /// sessions; the tests rely on a new Browser being logged out.
    /// </summary>
    readonly HttpClient client;
    readonly string baseUrl;
    /// <summary>
    /// Status and CharSet describe the last answer read through Send; Bytes and Render leave them
    /// unchanged.
    /// </summary>
    public HttpStatusCode Status { get; private set; }
    public string CharSet { get; private set; }

    public Browser(SiteFixture site)
    {
        baseUrl = site.BaseUrl;
        // Redirects are followed, so a post that redirects returns the final page's body, and
        // cookies set along the way stay in the container.
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(120) };
    }

    public static Browser LoggedIn(SiteFixture site, string user = "admin", string password = "admin")
    {
        var b = new Browser(site);
        // The login page is posted through Submit so its hidden state fields go back with the user
        // and password.
        string html = b.Submit("SB/login/SysLogin.aspx", "btnLogin", ("txtUser", user), ("txtPass", password));
        // Success is judged by the answer holding a link to Exit.aspx, which the refused login
        // page in LoginTests lacks.
        if (!html.Contains("Exit.aspx")) throw new InvalidOperationException("login failed for " + user);
        return b;
    }

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, Url(path)));

    /// <summary>
    /// Reads the raw body without going through Send, so Status and CharSet keep the values of the
    /// previous call.
    /// </summary>
    public byte[] Bytes(string path) => client.GetAsync(Url(path)).Result.Content.ReadAsByteArrayAsync().Result;

    /// <summary>
    /// Posts the fields as a url-encoded form and parses the answer as JSON; an answer that isn't
    /// JSON makes JsonDocument.Parse throw.
    /// </summary>
    public JsonElement Json(string path, params (string, string)[] fields) => JsonDocument.Parse(Post(path, fields)).RootElement;

    public string Post(string path, params (string, string)[] fields) =>
        Send(new HttpRequestMessage(HttpMethod.Post, Url(path)) { Content = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2))) });

    /// <summary>GETs the form page, then posts it back: its hidden fields and inputs, the given fields and the button.</summary>
    public string Submit(string path, string button, params (string, string)[] fields)
    {
        string html = Get(path);
        var form = new Dictionary<string, string>();
        // Only double-quoted attributes are read, through Attr; submit, button and file inputs are
        // skipped so that only the button passed in counts as clicked.
        foreach (Match m in Regex.Matches(html, "<input[^>]*>"))
        {
            string name = Attr(m.Value, "name");
            string type = Attr(m.Value, "type") ?? "text";
            if (name == null || type == "submit" || type == "button" || type == "file") continue;
            // Unchecked boxes and radios are left out, as a browser leaves them out; the check is
            // a plain substring test on the whole tag.
            if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
            // A checked box with no value attribute posts "on"; a later input with the same name
            // overwrites an earlier one in the dictionary.
            form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
        foreach (Match m in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            // The selected option is matched whether selected comes before or after value, so its
            // value sits in group 1 or group 2; with none selected the first valued option is
            // used, and a select with no valued option posts nothing.
            var selected = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
            var first = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
            var pick = selected.Success ? selected : first;
            if (pick.Success) form[m.Groups[1].Value] = WebUtility.HtmlDecode(pick.Groups[1].Success ? pick.Groups[1].Value : pick.Groups[2].Value);
        }
        // The caller's fields are applied last: a value overrides the scraped one and null removes
        // the field, e.g. ("cbu_isAdmin", null) sends that box unchecked.
        foreach (var (name, value) in fields)
        {
            if (value == null) form.Remove(name); else form[name] = value;
        }
        // A null button posts the form without any button name.
        if (button != null) form[button] = "submit";
        string action = Regex.Match(html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value;
        // The action is resolved against the page's own URL, so a relative action lands beside the
        // page; with no form action the match gives an empty string, which resolves to the page
        // URL itself.
        string target = new Uri(new Uri(Url(path)), WebUtility.HtmlDecode(action)).ToString();
        return Post(target, form.Select(f => (f.Key, f.Value)).ToArray());
    }

    /// <summary>Posts a form back as multipart, with one file in the FileUpload named fileField.</summary>
    public string Upload(string path, string button, string fileField, string fileName, byte[] content, params (string, string)[] fields)
    {
        string html = Get(path);
        var body = new MultipartFormDataContent();
        // Only hidden inputs are carried over here, unlike Submit; the caller's fields, the button
        // and the file part are added after them.
        foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>"))
            body.Add(new StringContent(WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "")), Attr(m.Value, "name"));
        // There is no removal by null here as in Submit: every field given is added as a text
        // part.
        foreach (var (name, value) in fields) body.Add(new StringContent(value), name);
        body.Add(new StringContent("submit"), button);
        // The file part carries fileName as its filename, which the page can check, as the .gif
        // check in DeliveryNoteTests shows.
        body.Add(new ByteArrayContent(content), fileField, fileName);
        string action = Regex.Match(html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value;
        return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(Url(path)), WebUtility.HtmlDecode(action))) { Content = body });
    }

    /// <summary>Adds a user through the user page (as the administrator) and returns its id.</summary>
    public static string AddUser(SiteFixture site, string login, int role = 0, bool admin = false)
    {
        // The user is added from a new administrator session, so the caller's own Browser and
        // session are untouched.
        var b = LoggedIn(site);
        // The name is a fixed prefix plus the login, the password is always "pw", login is
        // allowed, and the admin box is sent only when admin is true, since null drops the field.
        b.Submit("SB/admin/N47_User/N47_User_Insert.aspx", "btnClose", ("txtu_name", "员工" + login), ("txtu_user", login), ("txtu_pass", "pw"),
            ("cbu_isLogin", "on"), ("cbu_isAdmin", admin ? "on" : null), ("ddlu_role", role.ToString()));
        // The new id is found again through the JSON list filtered on the login; Single throws if
        // the login matches no row or more than one.
        var rows = b.Json("SB/admin/N47_User/N47_User_Dataview.aspx", ("page", "1"), ("rows", "10"), ("u_user", login)).GetProperty("rows");
        return rows.EnumerateArray().Single(r => r.GetProperty("u_user").GetString() == login).GetProperty("id").GetString();
    }

    /// <summary>Runs a page the site answered for path in headless Chromium (scripts from the site, alerts answered) and
    /// returns the document as its scripts left it.</summary>
    public string Render(string path, string html)
    {
        // Each run gets its own temp folder for the page and the Chromium profile, deleted once
        // the run ends.
        string dir = Directory.CreateTempSubdirectory("sb-chromium").FullName, file = Path.Combine(dir, "page.html");
        // A base element with the page's URL lets relative script and style paths load from the
        // site, and window.alert is replaced by a no-op before any page script runs so an alert
        // can't hold the run; only a literal <head> tag is matched.
        File.WriteAllText(file, html.Replace("<head>", "<head><base href=\"" + Url(path) + "\" /><script>window.alert = function () { };</script>"));
        var start = new ProcessStartInfo("chromium", "--headless --no-sandbox --disable-gpu --disable-background-networking --disable-component-update "
            + "--disable-sync --no-first-run --user-data-dir=" + dir + "/profile --dump-dom file://" + file) { RedirectStandardOutput = true, RedirectStandardError = true };
        using var chromium = Process.Start(start);
        // Standard error is drained asynchronously while standard output is read, so a full stderr
        // pipe can't stall Chromium.
        chromium.ErrorDataReceived += (_, _) => { };
        chromium.BeginErrorReadLine();
        // --dump-dom prints the DOM as the scripts left it on standard output; reading to the end
        // before WaitForExit keeps a full output buffer from blocking both sides.
        string dom = chromium.StandardOutput.ReadToEnd();
        chromium.WaitForExit();
        Directory.Delete(dir, true);
        return dom;
    }

    /// <summary>
    /// Anything starting with "http" passes through unchanged, which Submit and Upload rely on when
    /// they post to the resolved action URL.
    /// </summary>
    string Url(string path) => path.StartsWith("http") ? path : baseUrl + path;

    static string Attr(string tag, string name)
    {
        // The leading whitespace keeps "name" from matching inside an attribute such as
        // "data-name"; the name goes into the pattern unescaped.
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : null;
    }

    string Send(HttpRequestMessage request)
    {
        // Blocks on the async calls with .Result, so a failed request surfaces as an
        // AggregateException.
        var response = client.SendAsync(request).Result;
        Status = response.StatusCode;
        CharSet = response.Content.Headers.ContentType?.CharSet;
        return response.Content.ReadAsStringAsync().Result;
    }
}
