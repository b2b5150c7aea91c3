// Stand-in for Microsoft SQL Server (TDS + T-SQL on SQLite) for this project's tests and local runs.
// This file: TDS packet framing, the tokens the server writes, and the TYPE_INFO/value reader for
// what clients send (RPC parameters, bulk-load rows). Written from the MS-TDS 7.4 specification.
using System.Buffers.Binary;
using System.Numerics;
using System.Text;

namespace SqlServerStub;

/// <summary>
/// Frames TDS messages into packets of at most PacketSize bytes behind an 8-byte header, and joins
/// incoming packets until one has the end-of-message status bit. It builds reply token streams in
/// which every DONE token is written with the MORE bit, until Finish clears that bit on the last
/// one. It parses client TYPE_INFO and values into long, double, string, DateTime, byte[] or null.
/// Tds holds the shared constants, the single fixed collation and the code-page lookup that the
/// reader uses.
/// </summary>
static class Tds
{
    public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, BulkLoad = 7, TxManager = 14, Login7 = 16, PreLogin = 18;
    public const ushort DoneMore = 1, DoneError = 2, DoneCount = 0x10, DoneAttn = 0x20;
    public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;
    // Chinese_PRC_CI_AS: LCID 0x0804, ignore case/kana/width, sort id 0 (code page 936).
    public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    public static readonly DateTime Epoch1900 = new(1900, 1, 1);

    public static Encoding CodePage(byte[] collation)
    {
        if (collation == null || collation.Length < 5) return Encoding.Latin1;
        int lcid = collation[0] | collation[1] << 8 | (collation[2] & 0x0F) << 16;
        int cp = collation[4] != 0 ? 1252 : (lcid & 0xFFFF) switch { 0x0804 => 936, 0x0404 => 950, 0x0411 => 932, 0x0412 => 949, _ => 1252 };
        try { return Encoding.GetEncoding(cp); } catch { return Encoding.Latin1; }
    }
}

/// <summary>Reads and writes whole TDS messages (one or more packets) on a stream.</summary>
sealed class TdsStream(Stream s)
{
    public int PacketSize = 4096;

    public (byte Type, byte Status, byte[] Data)? Read()
    {
        var ms = new MemoryStream();
        var hdr = new byte[8];
        byte type = 0, status = 0;
        for (bool first = true; ; first = false)
        {
            if (!ReadExact(hdr)) return null;
            int len = hdr[2] << 8 | hdr[3];
            if (len < 8) return null;
            var body = new byte[len - 8];
            if (!ReadExact(body)) return null;
            if (first) { type = hdr[0]; status = hdr[1]; }
            ms.Write(body);
            if ((hdr[1] & 1) != 0) return (type, status, ms.ToArray());
        }
    }

    bool ReadExact(byte[] b)
    {
        for (int o = 0; o < b.Length;)
        {
            int r = s.Read(b, o, b.Length - o);
            if (r <= 0) return false;
            o += r;
        }
        return true;
    }

    public void Send(byte[] payload, byte type = Tds.Reply)
    {
        int max = PacketSize - 8, off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, payload.Length - off);
            bool last = off + n >= payload.Length;
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(last ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            // Every packet carries the same fixed SPID, 51, in its header. SQL Server puts each
            // session's own SPID there.
            p[5] = 51; p[6] = id++;
            Buffer.BlockCopy(payload, off, p, 8, n);
            s.Write(p);
            off += n;
        } while (off < payload.Length);
        s.Flush();
    }
}

enum ColKind { TinyInt, SmallInt, Int, BigInt, Bit, Float, DateTime, NVarChar, NVarCharMax }

sealed class Col
{
    public string Name = "";
    public ColKind Kind = ColKind.NVarChar;
    public bool Identity;
}

/// <summary>Builds a reply: the token stream of one TDS message.</summary>
sealed class TdsWriter
{
    readonly MemoryStream m = new();
    int lastDone = -1;
    public byte[] ToArray() => m.ToArray();
    public int Length => (int)m.Length;

    public void B(byte v) => m.WriteByte(v);
    public void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
    public void I32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); m.Write(b); }
    public void I64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); m.Write(b); }
    public void Bytes(byte[] b) => m.Write(b);
    public void BVarChar(string s) { B((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    void Token(byte token, TdsWriter body) { B(token); U16(body.Length); Bytes(body.ToArray()); }

    public void Done(byte token, ushort status, ushort cmd, long count)
    {
        lastDone = Length;
        B(token); U16(status | Tds.DoneMore); U16(cmd); I64(count);
    }

    /// <summary>Clears the MORE bit of the last DONE token written (it ends the reply).</summary>
    public void Finish(byte token = 0xFD)
    {
        if (lastDone < 0) Done(token, 0, 0, 0);
        var buf = m.GetBuffer();
        buf[lastDone + 1] &= unchecked((byte)~Tds.DoneMore);
    }

    public void Message(int number, byte cls, string text, bool info = false, byte state = 1)
    {
        var b = new TdsWriter();
        // The server name is always SQLSTUB, the procedure name is empty and the line number is 1.
        // SQL Server reports its own instance name and the line of the failing statement.
        b.I32(number); b.B(state); b.B(cls); b.UsVarChar(text); b.BVarChar("SQLSTUB"); b.BVarChar(""); b.I32(1);
        Token(info ? (byte)0xAB : (byte)0xAA, b);
    }

    public void EnvChange(byte type, string newValue, string oldValue)
    {
        var b = new TdsWriter();
        b.B(type); b.BVarChar(newValue); b.BVarChar(oldValue);
        Token(0xE3, b);
    }

    public void EnvCollation()
    {
        var b = new TdsWriter();
        b.B(7); b.B(5); b.Bytes(Tds.Collation); b.B(0);
        Token(0xE3, b);
    }

    public void LoginAck()
    {
        var b = new TdsWriter();
        b.B(1); b.B(0x74); b.B(0); b.B(0); b.B(4);
        b.BVarChar("Microsoft SQL Server");
        b.B(13); b.B(0); b.B(0x0F); b.B(0xA1);
        Token(0xAD, b);
    }

    public void ReturnStatus(int v) { B(0x79); I32(v); }

    public void ColMetadata(IList<Col> cols)
    {
        B(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            I32(0);
            U16(c.Identity ? 0x10 | 0x08 : 0x01 | 0x08);
            switch (c.Kind)
            {
                case ColKind.TinyInt: B(0x26); B(1); break;
                case ColKind.SmallInt: B(0x26); B(2); break;
                case ColKind.Int: B(0x26); B(4); break;
                case ColKind.BigInt: B(0x26); B(8); break;
                case ColKind.Bit: B(0x68); B(1); break;
                case ColKind.Float: B(0x6D); B(8); break;
                case ColKind.DateTime: B(0x6F); B(8); break;
                // Every text column is described as nvarchar with the one fixed collation. SQL
                // Server describes each column with its real type and collation.
                case ColKind.NVarChar: B(0xE7); U16(8000); Bytes(Tds.Collation); break;
                default: B(0xE7); U16(0xFFFF); Bytes(Tds.Collation); break;
            }
            BVarChar(c.Name);
        }
    }

    /// <summary>Writes a ROW token; values are already converted by Values.ForColumn.</summary>
    public void Row(IList<Col> cols, object[] values)
    {
        B(0xD1);
        for (int i = 0; i < cols.Count; i++)
        {
            object v = values[i];
            switch (cols[i].Kind)
            {
                case ColKind.TinyInt: if (v == null) B(0); else { B(1); B((byte)(long)v); } break;
                case ColKind.SmallInt: if (v == null) B(0); else { B(2); U16((short)(long)v); } break;
                case ColKind.Int: if (v == null) B(0); else { B(4); I32((int)(long)v); } break;
                case ColKind.BigInt: if (v == null) B(0); else { B(8); I64((long)v); } break;
                case ColKind.Bit: if (v == null) B(0); else { B(1); B((bool)v ? (byte)1 : (byte)0); } break;
                case ColKind.Float: if (v == null) B(0); else { B(8); I64(BitConverter.DoubleToInt64Bits((double)v)); } break;
                case ColKind.DateTime:
                    if (v == null) { B(0); break; }
                    var dt = (DateTime)v;
                    B(8); I32((dt.Date - Tds.Epoch1900).Days);
                    // The time of day is clamped to the last tick of the same day. SQL Server
                    // instead rounds 23:59:59.999 up to midnight of the next day.
                    I32((int)Math.Min(25919999, Math.Round(dt.TimeOfDay.Ticks / 10000.0 * 0.3)));
                    break;
                case ColKind.NVarChar:
                    if (v == null) { U16(0xFFFF); break; }
                    var sb = Encoding.Unicode.GetBytes((string)v);
                    U16(sb.Length); Bytes(sb);
                    break;
                default:
                    if (v == null) { I64(-1); break; }
                    var lb = Encoding.Unicode.GetBytes((string)v);
                    I64(lb.Length);
                    if (lb.Length > 0) { I32(lb.Length); Bytes(lb); }
                    I32(0);
                    break;
            }
        }
    }
}

/// <summary>TYPE_INFO of a parameter or bulk-load column as the client describes it.</summary>
sealed class TypeInfo
{
    public byte Type;
    public int Len;          // fixed length, or the declared max length
    public byte Scale;
    public byte[] Collation;
    public bool Plp, LongLen, ByteLen, UShortLen;
}

/// <summary>Reads what a client sends: LOGIN7 fields, RPC parameters, bulk-load metadata and rows.</summary>
sealed class TdsReader(byte[] d, int p = 0)
{
    public readonly byte[] D = d;
    public int P = p;
    public bool More => P < D.Length;
    public byte B() => D[P++];
    public int U16() { int v = D[P] | D[P + 1] << 8; P += 2; return v; }
    public int I32() { int v = BinaryPrimitives.ReadInt32LittleEndian(D.AsSpan(P)); P += 4; return v; }
    public long I64() { long v = BinaryPrimitives.ReadInt64LittleEndian(D.AsSpan(P)); P += 8; return v; }
    public byte[] Take(int n) { var r = D.AsSpan(P, n).ToArray(); P += n; return r; }
    public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(D, P, chars * 2); P += chars * 2; return s; }
    public string BVarChar() => Ucs2(B());

    public TypeInfo ReadTypeInfo(bool inColMetadata)
    {
        var t = new TypeInfo { Type = B() };
        switch (t.Type)
        {
            case 0x1F: t.Len = 0; break;                                   // NULL
            case 0x30: case 0x32: t.Len = 1; break;                        // INT1, BIT
            case 0x34: t.Len = 2; break;                                   // INT2
            case 0x38: case 0x3A: case 0x3B: case 0x7A: t.Len = 4; break;  // INT4, SMALLDATETIME, REAL, SMALLMONEY
            case 0x3C: case 0x3D: case 0x3E: case 0x7F: t.Len = 8; break;  // MONEY, DATETIME, FLOAT, BIGINT
            case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: t.ByteLen = true; t.Len = B(); break;
            case 0x6A: case 0x6C: t.ByteLen = true; t.Len = B(); B(); t.Scale = B(); break;
            case 0x28: t.ByteLen = true; break;                            // DATE
            case 0x29: case 0x2A: case 0x2B: t.ByteLen = true; t.Scale = B(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                t.Len = U16(); t.Collation = Take(5); t.Plp = t.Len == 0xFFFF; t.UShortLen = !t.Plp; break;
            case 0xA5: case 0xAD: t.Len = U16(); t.Plp = t.Len == 0xFFFF; t.UShortLen = !t.Plp; break;
            case 0x23: case 0x63: case 0x22:
                t.LongLen = true; t.Len = I32();
                if (t.Type != 0x22) t.Collation = Take(5);
                if (inColMetadata) { int parts = B(); for (int i = 0; i < parts; i++) Ucs2(U16()); }
                break;
            case 0xF1: t.Plp = true; if (B() != 0) { BVarChar(); BVarChar(); Ucs2(U16()); } break;
            // Types outside this list, such as sql_variant or CLR user types, throw here. SQL
            // Server accepts them.
            default: throw new NotSupportedException($"TDS type 0x{t.Type:X2} is not supported by the stand-in");
        }
        return t;
    }

    /// <summary>Reads one value: long, double, string, DateTime, byte[] or null.</summary>
    public object ReadValue(TypeInfo t, bool inRow)
    {
        byte[] raw;
        if (t.Plp)
        {
            long total = I64();
            if (total == -1) return null;
            var ms = new MemoryStream();
            for (int n; (n = I32()) != 0;) ms.Write(Take(n));
            raw = ms.ToArray();
        }
        else if (t.LongLen)
        {
            if (inRow)
            {
                int ptr = B();
                if (ptr == 0) return null;
                P += ptr + 8;
            }
            int n = I32();
            if (n == -1) return null;
            raw = Take(n);
        }
        else if (t.UShortLen)
        {
            int n = U16();
            if (n == 0xFFFF) return null;
            raw = Take(n);
        }
        else if (t.ByteLen)
        {
            int n = B();
            if (n == 0) return null;
            raw = Take(n);
        }
        else raw = Take(t.Len);
        if (t.Type == 0x1F) return null;
        return Decode(t, raw);
    }

    static object Decode(TypeInfo t, byte[] r)
    {
        var s = r.AsSpan();
        switch (t.Type)
        {
            case 0xE7: case 0xEF: case 0x63: case 0xF1: return Encoding.Unicode.GetString(r);
            case 0xA7: case 0xAF: case 0x23: return Tds.CodePage(t.Collation).GetString(r);
            case 0xA5: case 0xAD: case 0x22: return r;
            case 0x24: return new Guid(r).ToString();
            case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: case 0x26: case 0x68:
                return r.Length switch
                {
                    1 => (long)r[0],
                    2 => (long)BinaryPrimitives.ReadInt16LittleEndian(s),
                    4 => (long)BinaryPrimitives.ReadInt32LittleEndian(s),
                    _ => BinaryPrimitives.ReadInt64LittleEndian(s)
                };
            case 0x3B: case 0x3E: case 0x6D:
                return r.Length == 4 ? (double)BinaryPrimitives.ReadSingleLittleEndian(s) : BinaryPrimitives.ReadDoubleLittleEndian(s);
            case 0x3C: case 0x7A: case 0x6E:
                long money = r.Length == 4 ? BinaryPrimitives.ReadInt32LittleEndian(s)
                    : (long)BinaryPrimitives.ReadInt32LittleEndian(s) << 32 | BinaryPrimitives.ReadUInt32LittleEndian(s[4..]);
                return money / 10000.0;
            case 0x6A: case 0x6C:
                var mag = new BigInteger(s[1..], isUnsigned: true);
                // Decimal, numeric and money values come back as double, so digits beyond double
                // precision are lost. SQL Server keeps them exact.
                double dv = (double)mag / Math.Pow(10, t.Scale);
                return r[0] == 1 ? dv : -dv;
            case 0x3A: case 0x3D: case 0x6F:
                if (r.Length == 4)
                    return Tds.Epoch1900.AddDays(BinaryPrimitives.ReadUInt16LittleEndian(s)).AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(s[2..]));
                return Tds.Epoch1900.AddDays(BinaryPrimitives.ReadInt32LittleEndian(s))
                    .AddTicks((long)Math.Round(BinaryPrimitives.ReadUInt32LittleEndian(s[4..]) / 0.3 * 10000));
            case 0x28: return DateOf(s);
            // Time values become hh:mm:ss text without fractional seconds. A datetimeoffset comes
            // back as a DateTime with the offset minutes added to it and the offset itself
            // dropped. SQL Server keeps both.
            case 0x29: return TimeOf(s, t.Scale).ToString(@"hh\:mm\:ss");
            case 0x2A: { int tl = r.Length - 3; return DateOf(s[tl..]).Add(TimeOf(s[..tl], t.Scale)); }
            case 0x2B: { int tl = r.Length - 5; return DateOf(s[tl..]).Add(TimeOf(s[..tl], t.Scale)).AddMinutes(BinaryPrimitives.ReadInt16LittleEndian(s[(tl + 3)..])); }
        }
        return null;
    }

    static DateTime DateOf(ReadOnlySpan<byte> s) => DateTime.MinValue.AddDays(s[0] | s[1] << 8 | s[2] << 16);

    static TimeSpan TimeOf(ReadOnlySpan<byte> s, int scale)
    {
        long v = 0;
        for (int i = s.Length - 1; i >= 0; i--) v = v << 8 | s[i];
        for (int i = scale; i < 7; i++) v *= 10;
        return TimeSpan.FromTicks(v);
    }
}
