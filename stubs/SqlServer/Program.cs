// SQL Server stand-in: a small TDS 7.4 server over SQLite that replaces Microsoft SQL Server for this project's
// tests and local runs. This file is the program: the command line
//   dotnet SqlServer.dll --port <n> --data <dir> [--init <script.sql>]
// the listener on 127.0.0.1, the session registry (for sysprocesses/KILL), one SQLite file per database
// (<dir>/<name>.db; master is an in-memory pseudo-database), BACKUP/RESTORE, and creating a new database from a
// T-SQL script (batches separated by GO) on first start.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

static class Server
{
    public static string DataDir;
    public static readonly ConcurrentDictionary<int, Session> Sessions = new();
    public static readonly bool Verbose = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_LOG") == "1";
    static int lastSpid = 50;
    static readonly object LogLock = new(), RestoreLock = new();

    static int Main(string[] args)
    {
        int port = 0; string init = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--data": DataDir = Path.GetFullPath(args[i + 1]); break;
                case "--init": init = args[i + 1]; break;
                default: port = -1; break;
            }
        if (port <= 0 || DataDir == null || args.Length % 2 != 0)
        {
            Console.Error.WriteLine("usage: SqlServer --port <n> --data <dir> [--init <script.sql>]");
            return 2;
        }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Directory.CreateDirectory(DataDir);
        if (init != null && !Init(init)) return 1;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SqlServer stand-in listening on 127.0.0.1:{port}");
        Console.Out.Flush();
        while (true)
        {
            TcpClient c;
            try { c = listener.AcceptTcpClient(); } catch (SocketException) { continue; }
            var s = new Session(c, NewSpid());
            new Thread(s.Run) { IsBackground = true }.Start();
        }
    }

    static int NewSpid()
    {
        while (true)
        {
            int id = Interlocked.Increment(ref lastSpid);
            if (id > 32000) { Interlocked.Exchange(ref lastSpid, 50); continue; }
            if (!Sessions.ContainsKey(id)) return id;
        }
    }

    public static void Log(string s) { lock (LogLock) Console.Error.WriteLine(s); }

    static bool IsMaster(string db) => db.ToLowerInvariant() is "master" or "tempdb" or "model" or "msdb";

    /// <summary>The SQLite file of a database (case-insensitive, like SQL Server names); null for master.</summary>
    public static string PathFor(string db)
    {
        if (db.Length == 0 || db.Length > 128 || db.IndexOfAny(['/', '\\', ':']) >= 0 || db.Contains(".."))
            throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        if (IsMaster(db)) return null;
        foreach (var f in Directory.GetFiles(DataDir, "*.db"))
            if (Path.GetFileNameWithoutExtension(f).Equals(db, StringComparison.OrdinalIgnoreCase)) return f;
        return Path.Combine(DataDir, db + ".db");
    }

    /// <summary>Opens a SQLite connection as every session uses it: foreign keys on, 5 s busy wait, the date collation.</summary>
    public static SqliteConnection OpenFile(string file, bool readOnly = false)
    {
        var cs = new SqliteConnectionStringBuilder { DataSource = file ?? ":memory:", Pooling = false, Mode = readOnly ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWriteCreate };
        var c = new SqliteConnection(cs.ToString());
        c.Open();
        c.CreateCollation("TSQLDATE", (a, b) => string.CompareOrdinal(Conv.NormDate(a), Conv.NormDate(b)));
        c.CreateFunction("newid", () => Guid.NewGuid().ToString());
        using var cmd = c.CreateCommand();
        cmd.CommandText = "PRAGMA foreign_keys=ON; PRAGMA busy_timeout=5000; PRAGMA synchronous=OFF;";
        cmd.ExecuteNonQuery();
        return c;
    }

    public static SqliteConnection Open(string db) => OpenFile(PathFor(db));

    /// <summary>BACKUP DATABASE [db] TO DISK = path: a complete SQLite copy of the database, written with SQLite's online backup.</summary>
    public static void Backup(string db, string path)
    {
        string file = PathFor(db);
        if (file == null || !File.Exists(file)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        try
        {
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path)))) throw new IOException();
            if (File.Exists(path)) File.Delete(path);
            using var src = OpenFile(file);
            using var dst = OpenFile(path);
            src.BackupDatabase(dst);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or SqliteException)
        {
            throw new SqlError(3201, $"Cannot open backup device '{path}'. Operating system error ({e.Message}). BACKUP DATABASE is terminating abnormally.");
        }
    }

    /// <summary>RESTORE DATABASE [db] FROM DISK = path WITH REPLACE: checks the file is a database this stand-in wrote,
    /// closes the other sessions' connections to db, then copies the file's content over the database.</summary>
    public static void Restore(string db, string path, Session self)
    {
        string file = PathFor(db);
        if (file == null) throw new SqlError(3108, "To restore the master database, the server must be running in single-user mode.");
        if (!File.Exists(path)) throw new SqlError(3201, $"Cannot open backup device '{path}'. Operating system error 2(The system cannot find the file specified.). RESTORE DATABASE is terminating abnormally.");
        lock (RestoreLock)
        {
            SqliteConnection src = null;
            try
            {
                src = OpenFile(path, true);
                using var cmd = src.CreateCommand();
                cmd.CommandText = "PRAGMA quick_check";
                bool ok = cmd.ExecuteScalar() as string == "ok";
                cmd.CommandText = "SELECT count(*) FROM sqlite_master WHERE type='table'";
                if (!ok || Convert.ToInt64(cmd.ExecuteScalar()) == 0) throw new SqliteException("no tables", 26);
            }
            catch (SqliteException)
            {
                src?.Dispose();
                throw new SqlError(3241, $"The media family on device '{path}' is incorrectly formed. SQL Server cannot process this media family. RESTORE DATABASE is terminating abnormally.");
            }
            using (src)
            {
                foreach (var s in Sessions.Values)
                    if (s != self && string.Equals(s.Db, db, StringComparison.OrdinalIgnoreCase) && Monitor.TryEnter(s.Sync, 10000))
                        try { s.CloseDb(); } finally { Monitor.Exit(s.Sync); }
                if (string.Equals(self.Db, db, StringComparison.OrdinalIgnoreCase)) self.CloseDb();
                SqliteConnection.ClearAllPools();
                try { using var dst = OpenFile(file); src.BackupDatabase(dst); }
                catch (SqliteException e) { throw new SqlError(3013, $"RESTORE DATABASE is terminating abnormally. ({e.Message})"); }
            }
        }
    }

    /// <summary>--init: when the script's database (its USE [x], else Online_Mivinex) has no file yet, runs the script's
    /// GO-separated batches through the same translation. A failing statement removes the half-made file.</summary>
    static bool Init(string script)
    {
        string text = File.ReadAllText(script);
        var use = Regex.Match(text, @"^\s*USE\s+\[?([^\]\s;]+)\]?", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        string db = use.Success ? use.Groups[1].Value : "Online_Mivinex", file = PathFor(db);
        if (file == null || File.Exists(file)) return true;
        var s = new Session(null, 0) { Db = db, LoginDb = db };
        foreach (var batch in Regex.Split(text, @"^[ \t]*GO[ \t]*;?[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            s.Batch(batch, null, new Out(), false);
            if (s.LastError == null) continue;
            s.CloseDb(); SqliteConnection.ClearAllPools();
            File.Delete(file);
            Console.Error.WriteLine($"SqlServer stand-in: {script} failed: {s.LastError}");
            return false;
        }
        s.CloseDb();
        Console.WriteLine($"SqlServer stand-in created database {db} from {script}");
        return true;
    }
}
