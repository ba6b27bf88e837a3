// SQL Server stand-in: a small TDS 7.4 server over SQLite that replaces Microsoft SQL Server for this project's
// tests and local runs. This file translates the T-SQL the project sends into SQLite: a tokenizer, statement
// splitting, TOP n -> LIMIT n (also nested), isNull/getdate/len, [brackets], N'..', dbo., GUID literals, and the
// CREATE TABLE subset of db/N47.sql (types kept as declared, IDENTITY, DEFAULT, PRIMARY/FOREIGN KEY).
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

enum T { Ws, Word, Quoted, Str, Num, Param, Sym }

/// <summary>A token: S is its SQLite text, Name the bare identifier of a Word/Quoted token.</summary>
sealed class Tok(T kind, string text, string name = null)
{
    public readonly T K = kind; public readonly string S = text, Name = name;
    public bool Is(string w) => K == T.Sym ? S == w : (K == T.Word || K == T.Quoted) && string.Equals(Name, w, StringComparison.OrdinalIgnoreCase);
    public override string ToString() => S;
}

static partial class Tsql
{
    [GeneratedRegex(@"^'\{?([0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12})\}?'$")]
    private static partial Regex GuidLit();

    static bool IdStart(char c) => char.IsLetter(c) || c == '_' || c == '#' || c > 127;
    static bool IdPart(char c) => IdStart(c) || char.IsDigit(c) || c == '$';

    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>(); int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i]; int st = i;
            if (char.IsWhiteSpace(c)) { while (i < n && char.IsWhiteSpace(s[i])) i++; r.Add(new(T.Ws, s[st..i])); }
            else if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; r.Add(new(T.Ws, " ")); }
            else if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; r.Add(new(T.Ws, " ")); }
            else if (c == '\'' || (c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'')
            {
                if (c != '\'') i++;
                int q = i++;
                while (i < n) { if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') i += 2; else break; } else i++; }
                // A string with no closing quote runs to the end of the batch, while SQL Server
                // rejects the batch with an unclosed quotation mark error.
                i = Math.Min(i + 1, n); r.Add(new(T.Str, s[q..i]));
            }
            else if (c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : '"'; var b = new StringBuilder(); i++;
                while (i < n) { if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { b.Append(close); i += 2; } else break; } else b.Append(s[i++]); }
                i = Math.Min(i + 1, n); var name = b.ToString();
                r.Add(new(T.Quoted, "\"" + name.Replace("\"", "\"\"") + "\"", name));
            }
            else if (c == '@') { i++; while (i < n && (IdPart(s[i]) || s[i] == '@')) i++; r.Add(new(T.Param, s[st..i], s[st..i])); }
            else if (char.IsDigit(c) || c == '.' && i + 1 < n && char.IsDigit(s[i + 1]))
            {
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.' || (s[i] == '+' || s[i] == '-') && (s[i - 1] == 'e' || s[i - 1] == 'E'))) i++;
                r.Add(new(T.Num, s[st..i]));
            }
            else if (IdStart(c)) { while (i < n && IdPart(s[i])) i++; r.Add(new(T.Word, s[st..i], s[st..i])); }
            else
            {
                string two = i + 1 < n ? s.Substring(i, 2) : null;
                i += two is "<>" or "!=" or "<=" or ">=" or "||" or "!<" or "!>" ? 2 : 1;
                r.Add(new(T.Sym, s[st..i]));
            }
        }
        return r;
    }

    static readonly HashSet<string> Starters = new(StringComparer.OrdinalIgnoreCase)
        { "insert", "update", "delete", "create", "alter", "drop", "use", "backup", "restore", "kill", "print", "truncate", "commit", "rollback", "set", "select", "begin", "declare", "exec", "execute" };

    /// <summary>Splits a batch into statements: at top-level ';' and where a new statement keyword starts (T-SQL needs no ';').</summary>
    public static List<List<Tok>> Split(string sql)
    {
        var all = new List<List<Tok>>(); var cur = new List<Tok>(); int depth = 0; string first = null, prev = null;
        void Flush() { if (first != null) all.Add(cur); cur = new(); first = null; prev = null; }
        foreach (var t in Lex(sql))
        {
            if (t.K == T.Sym && t.S == ";" && depth == 0) { Flush(); continue; }
            if (t.K == T.Word && depth == 0 && first != null && Starters.Contains(t.Name) && Boundary(first, prev, t.Name)) Flush();
            if (t.K == T.Sym) depth += t.S == "(" ? 1 : t.S == ")" ? -1 : 0;
            cur.Add(t);
            if (t.K != T.Ws) { first ??= t.Name ?? t.S; prev = t.Name ?? t.S; }
        }
        Flush();
        return all;
    }

    static bool Boundary(string first, string prev, string w)
    {
        first = first.ToLowerInvariant(); prev = prev.ToLowerInvariant(); w = w.ToLowerInvariant();
        if (prev is "=" or "(" or "," || w is "update" or "delete" && prev is "on" || w is "insert" or "update" or "delete" && prev is "for" or "after" or "of")
            return false; // ON DELETE CASCADE, AFTER INSERT, ...
        return w switch
        {
            "set" => first is not ("update" or "alter"),   // UPDATE t SET ...
            "drop" => first != "alter",                    // ALTER TABLE t DROP ...
            "select" => first is not ("insert" or "select" or "declare" or "exec" or "execute" or "with" or "(" or "create" or "alter"),
            _ => true,
        };
    }

    public static List<Tok> Solid(List<Tok> s) => s.Where(t => t.K != T.Ws).ToList();
    static string Sp(IEnumerable<Tok> s) => Dml(s.SelectMany(t => new[] { t, new Tok(T.Ws, " ") }).ToList()).Trim();

    static int Next(List<Tok> s, int i) { i++; while (i < s.Count && s[i].K == T.Ws) i++; return i; }
    static int Prev(List<Tok> s, int i) { i--; while (i >= 0 && s[i].K == T.Ws) i--; return i; }
    static bool At(List<Tok> s, int i, string w) => i >= 0 && i < s.Count && s[i].Is(w);

    /// <summary>Index of the ')' matching the '(' at i.</summary>
    static int Close(List<Tok> s, int i)
    {
        for (int d = 0; i < s.Count; i++) if (s[i].K == T.Sym) { if (s[i].S == "(") d++; else if (s[i].S == ")" && --d == 0) return i; }
        return s.Count - 1;
    }

    /// <summary>Translates a DML statement (or expression) to SQLite text.</summary>
    public static string Dml(List<Tok> s)
    {
        var o = new StringBuilder(); var before = new Dictionary<int, string>();
        for (int i = 0; i < s.Count; i++)
        {
            if (before.TryGetValue(i, out var ins)) o.Append(ins);
            var t = s[i]; int nx = Next(s, i);
            if ((t.K == T.Word || t.K == T.Quoted) && t.Is("dbo") && At(s, nx, ".")) { i = nx; continue; }
            if (t.K == T.Word)
            {
                string w = t.Name.ToLowerInvariant();
                if (w == "getdate" && At(s, nx, "(") && At(s, Next(s, nx), ")")) { o.Append("strftime('%Y-%m-%d %H:%M:%f','now','localtime')"); i = Next(s, nx); continue; }
                // SQLite's ifnull returns whichever argument it picks with that argument's own
                // type, while T-SQL ISNULL converts the result to the first argument's type.
                if (w == "isnull" && At(s, nx, "(")) { o.Append("ifnull"); continue; }
                // SQLite's length counts trailing spaces, while T-SQL LEN leaves them out, so 'ab
                // ' gives 3 here and 2 on SQL Server.
                if (w == "len" && At(s, nx, "(")) { o.Append("length"); continue; }
                if (w == "scope_identity" && At(s, nx, "(")) { o.Append("last_insert_rowid"); continue; }
                if (w == "with" && At(s, nx, "(") && At(s, Next(s, nx), "nolock")) { i = Close(s, nx); continue; }
                if (w == "top" && (At(s, Prev(s, i), "select") || At(s, Prev(s, i), "distinct")))
                {
                    int j = nx; string count;
                    if (At(s, j, "(")) { int c = Close(s, j); count = string.Concat(s.Skip(j + 1).Take(c - j - 1)); j = c; }
                    else count = s[j].S;
                    bool percent = At(s, Next(s, j), "percent");
                    if (percent) j = Next(s, j);
                    if (At(s, Next(s, j), "with") && At(s, Next(s, Next(s, j)), "ties")) j = Next(s, Next(s, j));
                    int e = j + 1;
                    for (int d = 0; e < s.Count; e++)
                    {
                        if (s[e].K != T.Sym) continue;
                        if (s[e].S == "(") d++;
                        else if (s[e].S == ")" && d-- == 0) break;
                    }
                    // TOP n PERCENT adds no LIMIT, so every row comes back, and WITH TIES is
                    // skipped, so tied rows past n are cut. SQL Server returns n percent of the
                    // rows and keeps the ties.
                    if (!percent) before[e] = (before.TryGetValue(e, out var p) ? p : "") + " LIMIT " + count + " ";
                    i = j; continue;
                }
            }
            // @@IDENTITY becomes the same last_insert_rowid() as SCOPE_IDENTITY(), so it does not
            // report identities that triggers create, as SQL Server's @@IDENTITY does.
            if (t.K == T.Param && t.Name.Equals("@@identity", StringComparison.OrdinalIgnoreCase)) { o.Append("last_insert_rowid()"); continue; }
            if (t.K == T.Str)
            {
                var m = GuidLit().Match(t.S);
                o.Append(m.Success ? "'" + m.Groups[1].Value.ToLowerInvariant() + "'" : t.S); continue;
            }
            o.Append(t.S);
        }
        if (before.TryGetValue(s.Count, out var tail)) o.Append(tail);
        return o.ToString();
    }

    /// <summary>Normalises a string parameter holding a braced GUID to the stored form (lowercase, no braces).</summary>
    public static string NormGuidText(string v) { var m = GuidLit().Match("'" + v + "'"); return m.Success ? m.Groups[1].Value.ToLowerInvariant() : v; }

    /// <summary>Scales of `round(..., n) as alias` select items, so a computed decimal keeps SQL Server's scale.</summary>
    public static Dictionary<string, int> RoundScales(string sql)
    {
        var d = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        if (sql.Contains("round", StringComparison.OrdinalIgnoreCase))
            foreach (Match m in Regex.Matches(sql, @"round\s*\((?:[^()]|\((?<d>)|\)(?<-d>))*?(?(d)(?!)),\s*(\d+)\s*\)\s*as\s+[\[""]?(\w+)", RegexOptions.IgnoreCase))
                d[m.Groups[2].Value] = int.Parse(m.Groups[1].Value);
        return d;
    }

    static string TableName(List<Tok> s, ref int i)
    {
        string name = s[i].Name ?? s[i].S;
        while (At(s, i + 1, ".")) { i += 2; name = s[i].Name ?? s[i].S; }
        return name;
    }

    static List<List<Tok>> Items(List<Tok> s, int open, int close)
    {
        var r = new List<List<Tok>> { new() };
        for (int i = open + 1, d = 0; i < close; i++)
        {
            if (s[i].K == T.Sym) { if (s[i].S == "(") d++; else if (s[i].S == ")") d--; else if (s[i].S == "," && d == 0) { r.Add(new()); continue; } }
            r[^1].Add(s[i]);
        }
        return r.Where(x => x.Count > 0).ToList();
    }

    static string Q(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    static string ColList(List<Tok> s, int open) =>
        string.Join(",", Items(s, open, Close(s, open)).Select(x => Q(x[0].Name ?? x[0].S)));

    /// <summary>Translates `CREATE TABLE` (the db/N47.sql subset). Declared types are kept as SQLite declared types so
    /// result columns carry them; an IDENTITY column becomes the INTEGER PRIMARY KEY AUTOINCREMENT (the declared primary
    /// key then becomes UNIQUE, which foreign keys can still reference).</summary>
    public static string CreateTable(List<Tok> all)
    {
        var s = Solid(all); int i = 2; string table = TableName(s, ref i);
        int open = i + 1; if (!At(s, open, "(")) throw new SqlError(102, "Incorrect syntax near 'CREATE TABLE'.");
        var items = Items(s, open, Close(s, open));
        string identity = items.FirstOrDefault(x => x.Any(t => t.Is("identity")) && !IsConstraint(x))?[0].Name;
        var o = new List<string>(); var rounds = new List<(string Col, int Scale)>();
        foreach (var it in items)
        {
            if (IsConstraint(it))
            {
                int k = 0; string prefix = "";
                if (it[0].Is("constraint")) { prefix = "CONSTRAINT " + Q(it[1].Name ?? it[1].S) + " "; k = 2; }
                if (it[k].Is("primary") || it[k].Is("unique"))
                {
                    int p = k; while (p < it.Count && !it[p].Is("(")) p++;
                    var cols = ColList(it, p);
                    if (it[k].Is("primary") && identity != null && cols == Q(identity)) continue;
                    o.Add(prefix + (it[k].Is("primary") && identity == null ? "PRIMARY KEY (" : "UNIQUE (") + cols + ")");
                }
                else
                {
                    var rest = it.Skip(k).Where(t => !t.Is("clustered") && !t.Is("nonclustered")).ToList();
                    int nfr = rest.FindIndex(t => t.Is("replication"));
                    if (nfr >= 2 && rest[nfr - 2].Is("not")) rest.RemoveRange(nfr - 2, 3); // NOT FOR REPLICATION
                    o.Add(prefix + Sp(rest));
                }
                continue;
            }
            o.Add(Column(it, identity, rounds));
        }
        var sql = $"CREATE TABLE {Q(table)} (\n  {string.Join(",\n  ", o)}\n);";
        // SQL Server stores a decimal/money value at the column's scale; SQLite keeps what it is given, so round after writes.
        var set = string.Join(", ", rounds.Select(r => $"{Q(r.Col)} = round({Q(r.Col)}, {r.Scale})"));
        if (rounds.Count > 0)
            foreach (var (ev, tag) in new[] { ("INSERT", "i"), ("UPDATE OF " + string.Join(",", rounds.Select(r => Q(r.Col))), "u") })
                sql += $"\nCREATE TRIGGER {Q(table + "_scale_" + tag)} AFTER {ev} ON {Q(table)} BEGIN UPDATE {Q(table)} SET {set} WHERE rowid = NEW.rowid; END;";
        return sql;
    }

    static bool IsConstraint(List<Tok> it) => it[0].K == T.Word && (it[0].Is("constraint") || it[0].Is("primary") || it[0].Is("foreign") || it[0].Is("unique") || it[0].Is("check"));

    static string Column(List<Tok> it, string identity, List<(string, int)> rounds)
    {
        string name = it[0].Name ?? it[0].S; int i = 1;
        string type = (it[i].Name ?? it[i].S).ToLowerInvariant(); i++;
        if (At(it, i, "(")) { int c = Close(it, i); type += "(" + string.Concat(it.Skip(i + 1).Take(c - i - 1).Select(t => t.S.ToLowerInvariant())) + ")"; i = c + 1; }
        if (type.EndsWith("(max)")) type = type.StartsWith("varbinary") ? "image" : type.StartsWith("n") ? "ntext" : "text";
        bool isId = name == identity;
        if (type.Contains("money")) rounds.Add((name, 4));
        else if (type.StartsWith("decimal") || type.StartsWith("numeric")) { var ps = type.Split('(', ',', ')'); rounds.Add((name, ps.Length > 2 && int.TryParse(ps[2], out var sc) ? sc : 0)); }
        // The kept type only sets SQLite's affinity, so lengths such as varchar(10) and integer
        // ranges are not checked. SQL Server raises a truncation or overflow error for such
        // values.
        var parts = new List<string> { Q(name), isId ? "INTEGER PRIMARY KEY AUTOINCREMENT" : type };
        for (; i < it.Count; i++)
        {
            var t = it[i];
            // The seed and increment of IDENTITY(seed, increment) are skipped, so ids start at 1
            // and step by 1 whatever was declared.
            if (t.Is("identity")) { if (At(it, i + 1, "(")) i = Close(it, i + 1); }
            else if (t.Is("not") && At(it, i + 1, "null")) { if (!isId) parts.Add("NOT NULL"); i++; }
            else if (t.Is("null")) { if (!isId) parts.Add("NULL"); }
            else if (t.Is("constraint")) i++;
            else if (t.Is("default"))
            {
                int e = At(it, i + 1, "(") ? Close(it, i + 1) : i + 1;
                parts.Add("DEFAULT (" + Sp(it.Skip(i + 1).Take(e - i)) + ")"); i = e;
            }
            else if (t.Is("primary") && At(it, i + 1, "key"))
            {
                if (!isId) parts.Add(identity == null ? "PRIMARY KEY" : "UNIQUE");
                i++; if (At(it, i + 1, "clustered") || At(it, i + 1, "nonclustered")) i++;
            }
            else if (t.Is("unique")) parts.Add("UNIQUE");
            else if (t.Is("collate")) i++;
            else if (t.Is("references"))
            {
                int e = i + 1; while (e < it.Count && !it[e].Is("(")) e++;
                e = Close(it, e);
                while (At(it, e + 1, "on")) e += At(it, e + 3, "action") || At(it, e + 3, "null") || At(it, e + 3, "default") ? 4 : 3;
                parts.Add(Sp(it.Skip(i).Take(e - i + 1))); i = e;
            }
            else if (t.Is("check") && At(it, i + 1, "(")) { int e = Close(it, i + 1); parts.Add(Sp(it.Skip(i).Take(e - i + 1))); i = e; }
            // ROWGUIDCOL, SPARSE, CLUSTERED and the like are dropped
        }
        if (!isId)
        {
            // NOCASE folds only ASCII letters, so 'É' and 'é' differ here, while a
            // case-insensitive SQL Server collation treats them as equal.
            if (type.Contains("char") || type.Contains("text") || type == "uniqueidentifier") parts.Add("COLLATE NOCASE");
            else if (type.Contains("date")) parts.Add("COLLATE TSQLDATE");
        }
        return string.Join(" ", parts);
    }

    /// <summary>Translates CREATE [UNIQUE] [NON]CLUSTERED INDEX name ON t (cols) [WITH (...)] [ON fg].</summary>
    public static string CreateIndex(List<Tok> all)
    {
        var s = Solid(all).Where(t => !t.Is("clustered") && !t.Is("nonclustered")).ToList();
        int on = s.FindIndex(t => t.Is("on")), i = on + 1; string table = TableName(s, ref i);
        bool unique = s[1].Is("unique");
        // IF NOT EXISTS silently skips an index whose name already exists anywhere in the
        // database. SQL Server raises an error only for a duplicate name on the same table and
        // allows the same name on another table.
        return $"CREATE {(unique ? "UNIQUE " : "")}INDEX IF NOT EXISTS {Q(s[on - 1].Name ?? s[on - 1].S)} ON {Q(table)} ({ColList(s, i + 1)})";
    }
}
