// Stand-in for Microsoft SQL Server (TDS + T-SQL on SQLite) for this project's tests and local runs.
// This file: options, the listener on 127.0.0.1, PRELOGIN/LOGIN7, and the request loop of a session.
//   dotnet run --project stubs/SqlServer -- [--port 1433] [--data stubs/SqlServer/data] [--sa-password Sa123456] [--log]
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStub;

/// <summary>
/// Accepts TDS clients, logs them in and answers their requests as an imitation of SQL Server.
/// Unlike SQL Server, each connection gets its own thread, but every request then runs under one
/// global lock, so requests never run at the same time.
/// </summary>
static class Program
{
    static bool logBatches;

    static int Main(string[] args)
    {
        int port = 1433;
        string data = Path.Combine("stubs", "SqlServer", "data"), sa = "Sa123456";
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value for " + args[i]);
            switch (args[i])
            {
                case "--port": port = int.Parse(Next()); break;
                case "--data": data = Next(); break;
                case "--sa-password": sa = Next(); break;
                case "--log": logBatches = true; break;
                default:
                    Console.Error.WriteLine("usage: SqlServer [--port 1433] [--data <folder>] [--sa-password <pwd>] [--log]");
                    return 2;
            }
        }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Server.Init(data, sa);
        // Binds only the loopback address, where SQL Server listens on its configured network
        // interfaces.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using var _ = client;
        client.NoDelay = true;
        var ts = new TdsStream(client.GetStream());
        try
        {
            var s = Login(ts);
            if (s == null) return;
            while (ts.Read() is { } msg)
            {
                // When a reset-connection status bit is set, the stub restores only the database,
                // the bulk target and NOCOUNT, while SQL Server resets much more session state.
                if ((msg.Status & 0x18) != 0) { s.Db = s.LoginDb; s.BulkTable = null; s.NoCount = false; }
                // Transaction-manager requests and any other unlisted request types get error
                // 40000 here, where SQL Server supports transactions.
                byte[] reply = msg.Type switch
                {
                    Tds.SqlBatch => Request(s, false, e =>
                    {
                        string sql = Encoding.Unicode.GetString(msg.Data, Headers(msg.Data), msg.Data.Length - Headers(msg.Data));
                        if (logBatches) Console.WriteLine($"[{s.Db}] {sql.Trim()}");
                        e.Batch(sql);
                    }),
                    Tds.Rpc => Request(s, true, e =>
                    {
                        var (proc, args) = ParseRpc(msg.Data);
                        if (logBatches) Console.WriteLine($"[{s.Db}] rpc {proc}: {string.Join(", ", args.Select(a => a.Name + "=" + a.Value))}");
                        e.Proc(proc, args);
                    }),
                    Tds.BulkLoad => Request(s, false, e => e.BulkLoad(msg.Data)),
                    Tds.Attention => Attention(),
                    _ => Request(s, false, _ => throw new SqlError(40000, $"TDS request type {msg.Type} is not supported by the SQL Server stand-in (no transactions)."))
                };
                ts.Send(reply);
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        catch (Exception ex) { Console.Error.WriteLine("session error: " + ex); }
    }

    /// <summary>
    /// Answers an attention with its DONE at once and cancels nothing. Each request here finishes
    /// before the next message is read, unlike SQL Server, which cancels the running batch.
    /// </summary>
    static byte[] Attention()
    {
        var w = new TdsWriter();
        w.Done(0xFD, Tds.DoneAttn, 0, 0);
        w.Finish();
        return w.ToArray();
    }

    static int Headers(byte[] d)
    {
        if (d.Length < 4) return 0;
        int n = BinaryPrimitives.ReadInt32LittleEndian(d);
        return n >= 4 && n <= d.Length && n < 1024 ? n : 0;
    }

    static byte[] Request(Session s, bool proc, Action<Engine> body)
    {
        var w = new TdsWriter();
        bool failed = false;
        lock (Server.Gate)
        {
            Engine e = null;
            try
            {
                e = new Engine(s, w, proc);
                body(e);
            }
            catch (SqlError err)
            {
                failed = true;
                w.Message(err.Number, err.Class, err.Message);
                w.Done(proc ? (byte)0xFF : (byte)0xFD, Tds.DoneError, 0, 0);
            }
            catch (Exception ex) when (ex is not IOException)
            {
                failed = true;
                Console.Error.WriteLine("request error: " + ex);
                w.Message(50000, 16, ex.Message);
                w.Done(proc ? (byte)0xFF : (byte)0xFD, Tds.DoneError, 0, 0);
            }
            finally { e?.Dispose(); }
        }
        if (proc)
        {
            w.ReturnStatus(failed ? -6 : 0);
            w.Done(0xFE, failed ? Tds.DoneError : (ushort)0, 0, 0);
        }
        w.Finish();
        return w.ToArray();
    }

    static readonly string[] ProcIds = { "", "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute", "sp_cursorprepexec",
        "sp_cursorunprepare", "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose", "sp_executesql", "sp_prepare", "sp_execute",
        "sp_prepexec", "sp_prepexecrpc", "sp_unprepare" };

    static (string, List<(string Name, object Value)>) ParseRpc(byte[] d)
    {
        var r = new TdsReader(d, Headers(d));
        int nameLen = r.U16();
        string proc = nameLen == 0xFFFF ? ProcIds.ElementAtOrDefault(r.U16()) ?? "" : r.Ucs2(nameLen);
        r.U16();
        var args = new List<(string, object)>();
        while (r.More && r.D[r.P] is not (0x80 or 0xFF or 0xFE))
        {
            string name = r.BVarChar().ToLowerInvariant();
            r.B();
            var ti = r.ReadTypeInfo(false);
            args.Add((name, r.ReadValue(ti, false)));
        }
        return (proc, args);
    }

    static Session Login(TdsStream ts)
    {
        var pre = ts.Read();
        if (pre == null) return null;
        // The PRELOGIN reply says encryption is not supported, so no TLS is ever set up, unlike
        // SQL Server, which can negotiate TLS.
        if (pre.Value.Type == Tds.PreLogin)
        {
            var w = new TdsWriter();
            // option table: VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS, terminator
            byte[][] opts = { new byte[] { 13, 0, 0x0F, 0xA1, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0, 0, 0, 0 }, new byte[] { 0 } };
            int off = opts.Length * 5 + 1;
            for (int i = 0; i < opts.Length; i++)
            {
                w.B((byte)i); w.B((byte)(off >> 8)); w.B((byte)off); w.B(0); w.B((byte)opts[i].Length);
                off += opts[i].Length;
            }
            w.B(0xFF);
            foreach (var o in opts) w.Bytes(o);
            ts.Send(w.ToArray());
            pre = ts.Read();
            if (pre == null) return null;
        }
        if (pre.Value.Type != Tds.Login7) return null;
        var d = pre.Value.Data;
        int U(int at) => d[at] | d[at + 1] << 8;
        string Field(int at) => Encoding.Unicode.GetString(d, U(at), U(at + 2) * 2);
        int packetSize = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(8));
        string user = Field(40), db = Field(68);
        var pw = d.AsSpan(U(44), U(46) * 2).ToArray();
        for (int i = 0; i < pw.Length; i++) { int x = pw[i] ^ 0xA5; pw[i] = (byte)((x << 4 | x >> 4) & 0xFF); }
        string password = Encoding.Unicode.GetString(pw);

        var reply = new TdsWriter();
        Session s = null;
        lock (Server.Gate)
        {
            if (!Server.CheckLogin(user, password, out var defaultDb))
                reply.Message(18456, 14, $"Login failed for user '{user}'.");
            else
            {
                db = string.IsNullOrEmpty(db) ? defaultDb : db;
                if (!Server.DbExists(db))
                {
                    reply.Message(4060, 11, $"Cannot open database \"{db}\" requested by the login. The login failed.");
                    reply.Message(18456, 14, $"Login failed for user '{user}'.");
                }
                else s = new Session { Login = user, LoginDb = db.ToLowerInvariant(), Db = db.ToLowerInvariant() };
            }
        }
        if (s == null)
        {
            reply.Done(0xFD, Tds.DoneError, 0, 0);
            reply.Finish();
            ts.Send(reply.ToArray());
            return null;
        }
        packetSize = Math.Clamp(packetSize == 0 ? 4096 : packetSize, 512, 32767);
        reply.EnvChange(1, s.Db, "master");
        reply.Message(5701, 0, $"Changed database context to '{s.Db}'.", info: true, state: 2);
        reply.EnvCollation();
        reply.EnvChange(2, "us_english", "");
        reply.LoginAck();
        reply.EnvChange(4, packetSize.ToString(), "4096");
        reply.Done(0xFD, 0, 0, 0);
        reply.Finish();
        ts.Send(reply.ToArray());
        ts.PacketSize = packetSize;
        return s;
    }
}
