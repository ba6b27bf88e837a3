/*
 * Runs the site for a test collection: it climbs from the test binaries to the folder holding
 * SB.sln, launches start.sh with a fresh temp data directory and two free ports, waits for the
 * script's "Login: " line and then for the login page to answer, and reads the database connection
 * string from web.config. Sql gives tests direct access to the same database, and Dispose kills
 * the process tree and deletes the data directory. SiteCollection binds one instance to the "site"
 * collection, so all those test classes share one site and run one after another.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace SB.Tests;

/// <summary>Starts the site with start.sh on a fresh database, as a user would, and stops it afterwards.</summary>
public sealed class SiteFixture : IDisposable
{
    public string Root { get; }
    public string BaseUrl { get; }
    public string SqlConnectionString { get; }
    readonly Process process;
    readonly string data;

    public SiteFixture()
    {
        Root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(Root, "SB.sln"))) Root = Path.GetDirectoryName(Root);
        data = Path.Combine(Path.GetTempPath(), "sb-tests-" + Guid.NewGuid().ToString("N"));
        int http = FreePort();
        var start = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["SB_DATA"] = data;
        start.Environment["SB_HTTP_PORT"] = http.ToString();
        start.Environment["SB_FCGI_PORT"] = FreePort().ToString();
        process = Process.Start(start);
        try
        {
            // stderr is read and thrown away so its pipe buffer cannot fill and stall the script.
            process.ErrorDataReceived += (_, _) => { };
            process.BeginErrorReadLine();
            string line;
            // Reads stdout until a line starting with "Login: "; a null line means the script
            // exited first, and its SQL Server log is put into the exception.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Login: ")) { }
            if (line == null) throw new InvalidOperationException("start.sh ended: " + File.ReadAllText(Path.Combine(data, "run", "sqlserver.log")));
            BaseUrl = $"http://127.0.0.1:{http}/";
            string config = File.ReadAllText(Path.Combine(Root, "web", "web.config"));
            // Captures the connectionString attribute of the SB_ConnectionString entry.
            SqlConnectionString = Regex.Match(config, "name=\"SB_ConnectionString\" connectionString=\"([^\"]*)\"").Groups[1].Value;
            // the first request compiles the pages: wait until the login page answers
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };
            // Failed requests are swallowed only while i < 60, about a minute at one second apart;
            // the next one escapes and the catch below stops the site.
            for (int i = 0; ; i++)
            {
                try
                {
                    if (client.GetAsync(BaseUrl + "SB/login/SysLogin.aspx").Result.StatusCode == HttpStatusCode.OK) break;
                }
                catch (AggregateException) when (i < 60) { }
                Thread.Sleep(1000);
            }
        }
        catch
        {
            Dispose(); // xunit does not dispose a fixture whose constructor throws: stop what start.sh started
            throw;
        }
    }

    static int FreePort()
    {
        // Port 0 makes the OS pick a free loopback port; the listener is stopped at once so
        // start.sh can bind it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Runs a statement on the site's database (rows the pages cannot create).</summary>
    public object Sql(string sql, params (string, object)[] args)
    {
        // Pooling is turned off so each call opens and then fully closes its own connection.
        using var conn = new SqlConnection(SqlConnectionString + "Pooling=false;");
        conn.Open();
        using var cmd = new SqlCommand(sql, conn);
        // A null Value would count as an unset parameter, so null is sent as DBNull for nullable
        // columns.
        foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
        // Returns the first column of the first row, or null when there is none, as for inserts
        // and updates.
        return cmd.ExecuteScalar();
    }

    public void Dispose()
    {
        // Kill(true) ends the whole process tree that start.sh began; the exception is caught so
        // the data directory is still deleted.
        try { process.Kill(true); process.WaitForExit(10000); } catch (InvalidOperationException) { }
        try { Directory.Delete(data, true); } catch (IOException) { }
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }
