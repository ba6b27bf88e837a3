// SQL Server stand-in: a small TDS 7.4 server over SQLite that replaces Microsoft SQL Server for this project's
// tests and local runs. This file is the wire format: packet framing, PRELOGIN/LOGIN7 fields, RPC parameter
// decoding (Reader) and the response token writer (Out) with the result column types (Col).
using System.Buffers.Binary;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A SQL error that goes back to the client as an ERROR token (the client raises SqlException).</summary>
sealed class SqlError(int number, string message) : Exception(message) { public int Number = number; }

/// <summary>Reads and writes TDS packets (8-byte header; a message ends with a packet whose status has EOM).</summary>
sealed class TdsStream(Stream s)
{
    public int PacketSize = 4096;

    bool ReadExact(byte[] b, int n)
    {
        for (int got = 0; got < n;) { int k = s.Read(b, got, n - got); if (k <= 0) return false; got += k; }
        return true;
    }

    /// <summary>One whole message: its type, the status of its first packet and the payload; null at end of stream.</summary>
    public (byte Type, byte Status, byte[] Data)? Read()
    {
        var ms = new MemoryStream(); var h = new byte[8]; byte type = 0, status = 0; bool first = true;
        while (true)
        {
            if (!ReadExact(h, 8)) return null;
            int len = h[2] << 8 | h[3];
            if (first) { type = h[0]; status = h[1]; first = false; }
            var body = new byte[Math.Max(0, len - 8)];
            if (!ReadExact(body, body.Length)) return null;
            ms.Write(body);
            if ((h[1] & 1) != 0) return (type, status, ms.ToArray());
        }
    }

    public void Send(byte type, byte[] data)
    {
        int max = PacketSize - 8, off = 0; byte id = 1;
        var buf = new MemoryStream();
        do
        {
            int n = Math.Min(max, data.Length - off); bool last = off + n >= data.Length;
            buf.WriteByte(type); buf.WriteByte((byte)(last ? 1 : 0));
            buf.WriteByte((byte)((n + 8) >> 8)); buf.WriteByte((byte)(n + 8));
            buf.WriteByte(0); buf.WriteByte(0); buf.WriteByte(id++); buf.WriteByte(0);
            buf.Write(data, off, n); off += n;
        } while (off < data.Length);
        s.Write(buf.GetBuffer(), 0, (int)buf.Length); s.Flush();
    }
}

/// <summary>Little-endian reader over a request payload.</summary>
sealed class Reader(byte[] d)
{
    public byte[] D = d; public int P;
    public bool End => P >= D.Length;
    public byte U8() => D[P++];
    public int U16() { int v = D[P] | D[P + 1] << 8; P += 2; return v; }
    public int I32() { int v = BinaryPrimitives.ReadInt32LittleEndian(D.AsSpan(P)); P += 4; return v; }
    public long I64() { long v = BinaryPrimitives.ReadInt64LittleEndian(D.AsSpan(P)); P += 8; return v; }
    public byte[] Bytes(int n) { var b = D.AsSpan(P, n).ToArray(); P += n; return b; }
    public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(D, P, chars * 2); P += chars * 2; return s; }
    public string BVar() => Ucs2(U8());
    public string Rest() => Encoding.Unicode.GetString(D, P, D.Length - P);
    /// <summary>Skips the ALL_HEADERS block that starts SQL batch, RPC and transaction-manager requests.</summary>
    public void SkipHeaders() { int total = BinaryPrimitives.ReadInt32LittleEndian(D.AsSpan(P)); if (total >= 4 && total <= D.Length - P) P += total; }

    byte[] Plp()
    {
        long total = I64(); if (total == -1) return null;
        var ms = new MemoryStream();
        for (int n; (n = I32()) != 0;) ms.Write(Bytes(n));
        return ms.ToArray();
    }

    static Encoding CodePage(byte[] coll)
    {
        int lcid = (coll[0] | coll[1] << 8 | (coll[2] & 0x0F) << 16) & 0xFFFF;
        int cp = lcid switch { 0x0804 or 0x1004 => 936, 0x0404 or 0x0C04 or 0x1404 => 950, 0x0411 => 932, 0x0412 => 949, _ => 0 };
        if (cp == 0) try { cp = new CultureInfo(lcid).TextInfo.ANSICodePage; } catch { cp = 1252; }
        return Encoding.GetEncoding(cp);
    }

    static DateTime Date3(byte[] b, int o) => new DateTime(1, 1, 1).AddDays(b[o] | b[o + 1] << 8 | b[o + 2] << 16);
    static TimeSpan Time(byte[] b, int n, int scale)
    {
        long v = 0; for (int i = n - 1; i >= 0; i--) v = v << 8 | b[i];
        for (int i = scale; i < 7; i++) v *= 10;
        return TimeSpan.FromTicks(v);
    }

    /// <summary>One RPC parameter: its name and its value as a .NET object (null for NULL or a "default" value).</summary>
    public (string Name, object Value) Param()
    {
        string name = BVar(); U8(); // status: 0x01 output, 0x02 default value; both read as plain (NULL) input here
        byte t = U8(); object v;
        switch (t)
        {
            case 0x1F: v = null; break;                                        // NULLTYPE
            case 0x30: v = (long)U8(); break;                                  // INT1
            case 0x32: v = U8() != 0; break;                                   // BIT
            case 0x34: v = (long)(short)U16(); break;                          // INT2
            case 0x38: v = (long)I32(); break;                                 // INT4
            case 0x7F: v = I64(); break;                                       // INT8
            case 0x3D: v = DateTimeValue(8); break;                            // DATETIME
            case 0x3A: v = DateTimeValue(4); break;                            // SMALLDATETIME
            case 0x3C: v = MoneyValue(8); break;                               // MONEY
            case 0x7A: v = MoneyValue(4); break;                               // SMALLMONEY
            case 0x3B: v = (double)BitConverter.ToSingle(Bytes(4)); break;     // FLT4
            case 0x3E: v = BitConverter.ToDouble(Bytes(8)); break;             // FLT8
            case 0x26: case 0x68: case 0x24: case 0x6F: case 0x6E: case 0x6D: // INTN BITN GUIDN DATETIMN MONEYN FLTN
                {
                    U8(); int n = U8();
                    v = n == 0 ? null : t switch
                    {
                        0x26 => n switch { 1 => (long)U8(), 2 => (long)(short)U16(), 4 => (long)I32(), _ => I64() },
                        0x68 => U8() != 0,
                        0x24 => new Guid(Bytes(16)),
                        0x6F => DateTimeValue(n),
                        0x6E => MoneyValue(n),
                        _ => n == 4 ? (double)BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8)),
                    };
                    break;
                }
            case 0x6A: case 0x6C: // DECIMALN NUMERICN
                {
                    U8(); U8(); int scale = U8(); int n = U8();
                    if (n == 0) { v = null; break; }
                    bool pos = U8() == 1; var mag = new BigInteger(Bytes(n - 1), isUnsigned: true);
                    decimal d;
                    // Magnitudes over 96 bits go through a double, which keeps only about 15
                    // significant digits, while SQL Server keeps every digit up to precision 38.
                    if (mag.GetBitLength() <= 96)
                    {
                        var b = mag.ToByteArray(true); Array.Resize(ref b, 12);
                        d = new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), !pos, (byte)scale);
                    }
                    else d = (decimal)((double)mag / Math.Pow(10, scale) * (pos ? 1 : -1));
                    v = d; break;
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD: // N/VARCHAR, N/CHAR, VARBINARY, BINARY
                {
                    int max = U16(); bool uni = t == 0xE7 || t == 0xEF, bin = t == 0xA5 || t == 0xAD;
                    byte[] coll = bin ? null : Bytes(5), raw;
                    if (max == 0xFFFF) raw = Plp();
                    else { int n = U16(); raw = n == 0xFFFF ? null : Bytes(n); }
                    v = raw == null ? null : bin ? raw : uni ? Encoding.Unicode.GetString(raw) : CodePage(coll).GetString(raw);
                    break;
                }
            case 0x63: case 0x23: case 0x22: // NTEXT TEXT IMAGE
                {
                    I32(); byte[] coll = t == 0x22 ? null : Bytes(5);
                    int n = I32(); var raw = n == -1 ? null : Bytes(n);
                    v = raw == null ? null : t == 0x22 ? raw : t == 0x63 ? Encoding.Unicode.GetString(raw) : CodePage(coll).GetString(raw);
                    break;
                }
            case 0x28: { int n = U8(); v = n == 0 ? null : Date3(Bytes(3), 0); break; } // DATEN
            case 0x29: case 0x2A: case 0x2B: // TIMEN DATETIME2N DATETIMEOFFSETN
                {
                    int scale = U8(), n = U8();
                    if (n == 0) { v = null; break; }
                    var b = Bytes(n); int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    var time = Time(b, tl, scale);
                    // For DATETIMEOFFSETN the two offset bytes after the date are never read. The
                    // value is therefore the stored UTC date and time with no offset, while SQL
                    // Server keeps the offset with the value.
                    v = t == 0x29 ? time : (object)(Date3(b, tl) + time);
                    break;
                }
            // Any other parameter type, such as XML, sql_variant or a table-valued parameter, ends
            // the request here with error 8016; SQL Server accepts these types.
            default: throw new SqlError(8016, $"The incoming RPC parameter {name} has a TDS type 0x{t:X2} that the SQL Server stand-in does not read.");
        }
        return (name, v);
    }

    DateTime DateTimeValue(int n)
    {
        if (n == 4) return new DateTime(1900, 1, 1).AddDays(U16()).AddMinutes(U16());
        int days = I32(); uint ticks = (uint)I32();
        return new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
    }

    decimal MoneyValue(int n) => n == 4 ? I32() / 10000m : ((long)I32() << 32 | (uint)I32()) / 10000m;
}

/// <summary>Result column wire types.</summary>
enum K { Guid, Int, Bit, DateTime, Decimal, Money, Float, NVarChar, NVarMax, VarBinary }

/// <summary>A result column: name, wire type (Size = integer bytes, Prec/Scale for decimal).</summary>
sealed class Col
{
    public string Name; public K Kind; public int Size = 4, Prec = 38, Scale;
    public static int DecLen(int prec) => prec <= 9 ? 5 : prec <= 19 ? 9 : prec <= 28 ? 13 : 17;
}

/// <summary>Builds a tabular-result payload token by token.</summary>
sealed class Out
{
    public static readonly byte[] Collation = [0x04, 0x08, 0xD0, 0x00, 0x00]; // Chinese_PRC_CI_AS: LCID 0x0804, code page 936
    public readonly MemoryStream M = new();
    public byte[] ToArray() => M.ToArray();
    public void B(int b) => M.WriteByte((byte)b);
    public void U16(int v) { B(v); B(v >> 8); }
    public void I32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); M.Write(b); }
    public void I64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); M.Write(b); }
    public void Raw(ReadOnlySpan<byte> b) => M.Write(b);
    public void BVar(string s) { s ??= ""; if (s.Length > 128) s = s[..128]; B(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
    public void UsVar(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

    /// <summary>Writes token t followed by a 2-byte length and the body built by f.</summary>
    public void Token(int t, Action<Out> f) { var o = new Out(); f(o); B(t); U16((int)o.M.Length); o.M.WriteTo(M); }
    public void Env(int type, string nv, string ov) => Token(0xE3, o => { o.B(type); o.BVar(nv); o.BVar(ov); });
    public void EnvBytes(int type, byte[] nv, byte[] ov) => Token(0xE3, o => { o.B(type); o.B(nv.Length); o.Raw(nv); o.B(ov.Length); o.Raw(ov); });
    public void Message(bool error, int number, int cls, string msg) => Token(error ? 0xAA : 0xAB, o =>
    {
        // State is always 1, the server name is the fixed text SqlServerStandIn, the procedure
        // name is empty and the line number is 1. SQL Server instead reports its own instance name
        // and the batch line that failed.
        o.I32(number); o.B(1); o.B(cls); o.UsVar(msg.Length > 4000 ? msg[..4000] : msg); o.BVar("SqlServerStandIn"); o.BVar(""); o.I32(1);
    });
    public void Done(int token, int status, int curCmd, long count) { B(token); U16(status); U16(curCmd); I64(count); }
    public void ReturnStatus(int v) { B(0x79); I32(v); }

    public void Meta(List<Col> cols)
    {
        B(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            // Every column is flagged nullable whatever its definition, while SQL Server sets this
            // flag from the column's real nullability.
            I32(0); U16(0x0009); // user type; flags: nullable, updatable unknown
            switch (c.Kind)
            {
                case K.Guid: B(0x24); B(16); break;
                case K.Int: B(0x26); B(c.Size); break;
                case K.Bit: B(0x68); B(1); break;
                // DateTime is the only date kind in K, so every date or time column goes out as an
                // 8-byte DATETIMN. SQL Server sends date, time and datetime2 columns each in its
                // own format.
                case K.DateTime: B(0x6F); B(8); break;
                case K.Decimal: B(0x6A); B(Col.DecLen(c.Prec)); B(c.Prec); B(c.Scale); break;
                case K.Money: B(0x6E); B(8); break;
                case K.Float: B(0x6D); B(8); break;
                // Every non-max NVarChar column declares 8000 bytes whatever length it was created
                // with, while SQL Server sends each column's own maximum length.
                case K.NVarChar: B(0xE7); U16(8000); Raw(Collation); break;
                case K.NVarMax: B(0xE7); U16(0xFFFF); Raw(Collation); break;
                case K.VarBinary: B(0xA5); U16(0xFFFF); break;
            }
            BVar(c.Name);
        }
    }

    /// <summary>One ROW token; values are SQLite's (long, double, string, byte[] or null) converted to each column's type.</summary>
    public void Row(List<Col> cols, object[] vals)
    {
        B(0xD1);
        for (int i = 0; i < cols.Count; i++)
        {
            var c = cols[i]; var v = vals[i];
            if (v == null)
            {
                if (c.Kind == K.NVarChar) U16(0xFFFF); else if (c.Kind is K.NVarMax or K.VarBinary) I64(-1); else B(0);
                continue;
            }
            switch (c.Kind)
            {
                case K.Guid: B(16); Raw(Conv.ToGuid(v).ToByteArray()); break;
                case K.Int:
                    {
                        long l = Conv.ToLong(v); B(c.Size);
                        if (c.Size == 2) U16((int)l); else if (c.Size == 4) I32((int)l); else if (c.Size == 1) B((int)l); else I64(l);
                        break;
                    }
                case K.Bit: B(1); B(Conv.ToBool(v) ? 1 : 0); break;
                case K.DateTime:
                    {
                        var d = Conv.ToDate(v); int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                        long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        if (ticks >= 25920000) { days++; ticks = 0; }
                        B(8); I32(days); I32((int)ticks); break;
                    }
                case K.Decimal:
                    {
                        var d = decimal.Round(Conv.ToDecimal(v), c.Scale, MidpointRounding.AwayFromZero);
                        var bits = decimal.GetBits(d); int e = (bits[3] >> 16) & 0xFF;
                        var mag = ((BigInteger)(uint)bits[2] << 64 | (BigInteger)(uint)bits[1] << 32 | (uint)bits[0]) * BigInteger.Pow(10, c.Scale - e);
                        int len = Col.DecLen(c.Prec); var mb = mag.ToByteArray(true); Array.Resize(ref mb, len - 1);
                        B(len); B(bits[3] < 0 && !mag.IsZero ? 0 : 1); Raw(mb); break;
                    }
                case K.Money:
                    {
                        long m = (long)decimal.Round(Conv.ToDecimal(v) * 10000m, 0, MidpointRounding.AwayFromZero);
                        B(8); I32((int)(m >> 32)); I32((int)m); break;
                    }
                case K.Float: B(8); I64(BitConverter.DoubleToInt64Bits(Conv.ToDouble(v))); break;
                case K.NVarChar: { var b = Encoding.Unicode.GetBytes(Conv.ToText(v)); U16(b.Length); Raw(b); break; }
                case K.NVarMax: { var b = Encoding.Unicode.GetBytes(Conv.ToText(v)); Plp(b); break; }
                case K.VarBinary: Plp(v as byte[] ?? Encoding.UTF8.GetBytes(Conv.ToText(v))); break;
            }
        }
    }

    void Plp(byte[] b) { I64(b.Length); if (b.Length > 0) { I32(b.Length); Raw(b); } I32(0); }
}

/// <summary>Conversions from stored SQLite values to the declared SQL Server types.</summary>
static class Conv
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] DateFormats =
        ["yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
         "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyy/M/d H:mm:ss", "yyyy/M/d H:mm", "yyyy/M/d", "yyyy-M-d H:mm:ss", "yyyy-M-d"];
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

    public static bool TryDate(string s, out DateTime d) =>
        DateTime.TryParseExact(s.Trim(), DateFormats, Inv, DateTimeStyles.None, out d) || DateTime.TryParse(s, Inv, DateTimeStyles.None, out d);

    /// <summary>Canonical text form of a date string (for the TSQLDATE collation); other strings are returned as they are.</summary>
    public static string NormDate(string s)
    {
        if (s.Length == 23 && s[10] == ' ' && s[19] == '.') return s;
        return TryDate(s, out var d) ? d.ToString(DateFormat, Inv) : s;
    }

    static SqlError Fail(object v, string type) => new(type == "uniqueidentifier" ? 8169 : 245, $"Conversion failed when converting the value '{v}' to data type {type}.");
    public static Guid ToGuid(object v) => v is byte[] b && b.Length == 16 ? new Guid(b) : Guid.TryParse(v.ToString(), out var g) ? g : throw Fail(v, "uniqueidentifier");
    public static long ToLong(object v) => v switch
    {
        long l => l, double d => (long)d, bool b => b ? 1 : 0,
        _ => long.TryParse(v.ToString(), NumberStyles.Integer, Inv, out var l) ? l : double.TryParse(v.ToString(), NumberStyles.Float, Inv, out var d) ? (long)d : throw Fail(v, "int"),
    };
    public static bool ToBool(object v) => v switch
    {
        long l => l != 0, double d => d != 0,
        string s when s.Equals("true", StringComparison.OrdinalIgnoreCase) => true,
        string s when s.Equals("false", StringComparison.OrdinalIgnoreCase) => false,
        _ => ToLong(v) != 0,
    };
    public static DateTime ToDate(object v) => v is string s && TryDate(s, out var d) ? d : throw Fail(v, "datetime");
    public static decimal ToDecimal(object v)
    {
        try { return v switch { long l => l, double d => (decimal)d, _ => decimal.Parse(v.ToString(), NumberStyles.Float, Inv) }; }
        catch (Exception e) when (e is FormatException or OverflowException) { throw Fail(v, "numeric"); }
    }
    public static double ToDouble(object v) => v switch { long l => l, double d => d, _ => double.TryParse(v.ToString(), NumberStyles.Float, Inv, out var d) ? d : throw Fail(v, "float") };
    public static string ToText(object v) => v switch
    {
        double d => d.ToString("R", Inv), byte[] b => Convert.ToHexString(b), _ => Convert.ToString(v, Inv),
    };
}
