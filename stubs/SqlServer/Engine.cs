// Stand-in for Microsoft SQL Server (TDS + T-SQL on SQLite) for this project's tests and local runs.
// This file: running one request (a batch, an RPC or a bulk load) on SQLite: control flow, variables,
// databases as SQLite files (others ATTACHed under their names), logins, result sets and bulk load.
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStub;

sealed class Session
{
    public string Login = "", LoginDb = "master", Db = "master";
    public string BulkTable;
    public bool NoCount;
}

sealed class Node
{
    public List<Tok> Stmt, Cond;
    public Node Then, Else;
    public List<Node> Block;
    public bool While;
}

sealed class Engine : IDisposable
{
    readonly Session S;
    readonly TdsWriter W;
    readonly bool inProc;
    readonly Rewriter rw;
    readonly HashSet<string> attached = new();
    Dictionary<string, object> vars = new();
    readonly Dictionary<string, string> varTypes = new();
    SqliteConnection C;
    string cur;
    bool fmtOnly;

    public Engine(Session s, TdsWriter w, bool proc)
    {
        S = s; W = w; inProc = proc;
        rw = new Rewriter(MapDb, () => cur);
        if (!Server.DbExists(s.Db))
            throw new SqlError(911, $"Database '{s.Db}' does not exist. Make sure that the name is entered correctly.");
        Open(s.Db);
    }

    public void Dispose() => C?.Dispose();

    byte DoneTok => inProc ? (byte)0xFF : (byte)0xFD;

    void Open(string db)
    {
        C?.Dispose();
        C = Server.Connect(db);
        cur = db;
        attached.Clear();
    }

    string MapDb(string db)
    {
        db = db.ToLowerInvariant();
        if (db == cur) return "main";
        if (db == "tempdb") return "temp";
        if (!attached.Contains(db))
        {
            if (!Server.DbExists(db)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
            using var c = C.CreateCommand();
            c.CommandText = "ATTACH DATABASE @p AS " + TSql.Quote(db);
            c.Parameters.AddWithValue("@p", Server.DbPath(db));
            c.ExecuteNonQuery();
            attached.Add(db);
        }
        return TSql.Quote(db);
    }

    // ---- batches and control flow -----------------------------------------------------------------------

    public void Batch(string sql)
    {
        var stmts = TSql.Split(TSql.Lex(sql));
        var nodes = new List<Node>();
        for (int i = 0; i < stmts.Count;) nodes.Add(Parse(stmts, ref i));
        foreach (var n in nodes) Run(n);
    }

    static Node Parse(List<List<Tok>> l, ref int i)
    {
        var s = l[i++];
        if (s.Count == 1 && s[0].Is("begin"))
        {
            var b = new Node { Block = new() };
            while (i < l.Count && !(l[i].Count == 1 && l[i][0].Is("end"))) b.Block.Add(Parse(l, ref i));
            i++;
            return b;
        }
        if (s[0].Is("if") || s[0].Is("while"))
        {
            var n = new Node { Cond = s.Skip(1).ToList(), While = s[0].Is("while") };
            if (i < l.Count) n.Then = Parse(l, ref i);
            if (!n.While && i < l.Count && l[i].Count == 1 && l[i][0].Is("else"))
            {
                i++;
                if (i < l.Count) n.Else = Parse(l, ref i);
            }
            return n;
        }
        return new Node { Stmt = s };
    }

    void Run(Node n)
    {
        if (n == null) return;
        if (n.Block != null) { foreach (var c in n.Block) Run(c); return; }
        if (n.Cond != null)
        {
            // WHILE stops silently after 100000 passes, where SQL Server has no such cap. BREAK
            // and CONTINUE inside the body do nothing here (see Exec), so a loop that relies on
            // them runs until its condition or the cap ends it.
            if (n.While) { for (int guard = 0; guard < 100000 && Truth(n.Cond); guard++) Run(n.Then); }
            else if (Truth(n.Cond)) Run(n.Then);
            else Run(n.Else);
            return;
        }
        Exec(n.Stmt);
    }

    bool Truth(List<Tok> cond) => Convert.ToInt64(Scalar("SELECT CASE WHEN (" + rw.Rw(cond) + ") THEN 1 ELSE 0 END") ?? 0L) == 1;

    void Exec(List<Tok> t)
    {
        switch (t[0].Text.ToLowerInvariant())
        {
            case "select":
                if (t.Count > 2 && t[1].Kind == K.Var && t[2].IsOp("=")) { SelectAssign(t); return; }
                Query(rw.Rw(t), Tds.CmdSelect);
                return;
            case "with": Query(rw.Rw(t), Tds.CmdSelect); return;
            case "insert":
                if (t.Count > 1 && t[1].Is("bulk")) { InsertBulk(t); return; }
                Query(rw.Rw(t), Tds.CmdInsert);
                return;
            case "update": Query(rw.Update(t), Tds.CmdUpdate); return;
            case "delete":
                if (t.Count > 1 && !t[1].Is("from")) t = new List<Tok> { t[0], new Tok(K.Id, "from") }.Concat(t.Skip(1)).ToList();
                Query(rw.Rw(t), Tds.CmdDelete);
                return;
            case "truncate":
                {
                    var parts = t.Skip(2).Where(x => x.IsName).ToList();
                    string table = rw.RwName(t, 2, t.Count);
                    Query("DELETE FROM " + table, 0);
                    string schema = table.Contains('.') ? table[..table.LastIndexOf('.')] + "." : "";
                    try { NonQuery($"DELETE FROM {schema}sqlite_sequence WHERE name = '{parts[^1].Text.Replace("'", "''")}'"); } catch (SqliteException) { }
                    return;
                }
            case "declare": Declare(t); return;
            case "set": Set(t); return;
            case "use": Use(t[1].Text); return;
            case "exec": case "execute": ExecProc(t); return;
            case "create": Create(t); return;
            case "drop": Drop(t); return;
            case "alter": Alter(t); return;
            case "print": W.Message(0, 0, Convert.ToString(Scalar("SELECT " + rw.Rw(t, 1, t.Count)), CultureInfo.InvariantCulture) ?? "", info: true); return;
            // Transaction, permission, DBCC and flow statements are accepted and do nothing.
            // Unlike SQL Server, ROLLBACK undoes no work, and RETURN, BREAK and CONTINUE leave
            // neither the batch nor the loop, so the rest of the batch still runs.
            case "begin": case "commit": case "rollback": case "save": case "go": case "grant": case "revoke": case "deny":
            case "dbcc": case "checkpoint": case "end": case "else": case "return": case "break": case "continue":
                return;
            default: Query(rw.Rw(t), 0); return;
        }
    }

    // ---- statements -----------------------------------------------------------------------------------

    SqliteCommand Cmd(string sql)
    {
        var c = C.CreateCommand();
        c.CommandText = sql;
        foreach (var (k, v) in vars) c.Parameters.AddWithValue(k, Values.ToSqlite(v));
        return c;
    }

    SqlError Fail(Exception ex, string sql)
    {
        Console.Error.WriteLine($"sql error: {ex.Message}\n  in: {sql}");
        string m = ex.Message;
        if (m.StartsWith("Must add values for the following parameters"))
        {
            string v = Regex.Matches(sql, @"@[\w@#$]+").Select(x => x.Value).FirstOrDefault(x => !vars.ContainsKey(x)) ?? "";
            return new SqlError(137, $"Must declare the scalar variable \"{v}\".", 15);
        }
        var nt = Regex.Match(m, "no such table: ([^\\s']+)");
        if (nt.Success) return new SqlError(208, $"Invalid object name '{nt.Groups[1].Value}'.");
        var nc = Regex.Match(m, "no such column: ([^\\s']+)");
        if (nc.Success) return new SqlError(207, $"Invalid column name '{nc.Groups[1].Value}'.");
        // Any SQLite UNIQUE failure becomes 2627, including a clash on a unique index, for which
        // SQL Server raises 2601 instead.
        if (m.Contains("UNIQUE constraint failed")) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. " + m, 14);
        if (m.Contains("NOT NULL constraint failed")) return new SqlError(515, "Cannot insert the value NULL into column. " + m);
        if (m.Contains("already exists")) return new SqlError(2714, "There is already an object with that name in the database. " + m);
        return new SqlError(102, m.StartsWith("SQLite Error") ? "Incorrect syntax or unsupported statement: " + m : m);
    }

    object Scalar(string sql)
    {
        try
        {
            using var c = Cmd(sql);
            var v = c.ExecuteScalar();
            return v is DBNull ? null : v;
        }
        catch (Exception ex) when (ex is SqliteException or InvalidOperationException) { throw Fail(ex, sql); }
    }

    void NonQuery(string sql)
    {
        using var c = Cmd(sql);
        c.ExecuteNonQuery();
    }

    void Query(string sql, ushort kind)
    {
        try
        {
            using var c = Cmd(sql);
            using var r = c.ExecuteReader();
            if (r.FieldCount > 0) { SendResult(r); return; }
            if (kind is Tds.CmdInsert or Tds.CmdUpdate or Tds.CmdDelete) W.Done(DoneTok, S.NoCount ? (ushort)0 : Tds.DoneCount, kind, Math.Max(0, r.RecordsAffected));
            else W.Done(DoneTok, 0, 0, 0);
        }
        catch (Exception ex) when (ex is SqliteException or InvalidOperationException) { throw Fail(ex, sql); }
    }

    static readonly Regex PlainName = new(@"^[\p{L}_#@$][\p{L}\p{N}_#@$]*$");

    void SendResult(SqliteDataReader r)
    {
        int n = r.FieldCount;
        var decl = new string[n];
        var hint = new string[n];
        var cols = new Col[n];
        for (int i = 0; i < n; i++)
        {
            string name = r.GetName(i);
            // Column names that aren't plain identifiers, such as an alias containing a space, go
            // out empty, whereas SQL Server sends the alias as written.
            cols[i] = new Col { Name = PlainName.IsMatch(name) ? name : "" };
            // upper-case names are SQLite's storage classes (no declared type, or the rowid alias "INTEGER")
            try { string d = r.GetDataTypeName(i); if (d is "INTEGER" or "REAL" or "TEXT" or "BLOB") hint[i] = d; else decl[i] = d.ToLowerInvariant(); } catch { }
        }
        var rows = new List<object[]>();
        // With FMTONLY on, the statement has already run on SQLite and only its rows are left
        // unread. SQL Server returns metadata without executing, so here an INSERT, UPDATE or
        // DELETE under FMTONLY still changes data.
        if (fmtOnly)
        {
            var st = r.GetSchemaTable();
            for (int i = 0; i < n && i < st.Rows.Count; i++)
                cols[i].Identity = st.Rows[i]["IsAutoIncrement"] is true;
        }
        else
        {
            while (r.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                rows.Add(row);
            }
        }
        for (int i = 0; i < n; i++) cols[i].Kind = Values.KindOf(decl[i], rows.Select(x => x[i]), hint[i]);
        W.ColMetadata(cols);
        foreach (var row in rows)
        {
            for (int i = 0; i < n; i++) row[i] = Values.ForColumn(cols[i].Kind, row[i]);
            W.Row(cols, row);
        }
        W.Done(DoneTok, fmtOnly ? (ushort)0 : Tds.DoneCount, Tds.CmdSelect, rows.Count);
    }

    void SelectAssign(List<Tok> t)
    {
        int fromAt = TSql.FindKw(t, "from", 1, t.Count);
        int end = fromAt < 0 ? t.Count : fromAt;
        var items = TSql.Commas(t, 1, end);
        string sql = "SELECT " + string.Join(", ", items.Select(x => rw.Rw(t, x.S + 2, x.E))) + (fromAt < 0 ? "" : " " + rw.Rw(t, fromAt, t.Count));
        try
        {
            using var c = Cmd(sql);
            using var r = c.ExecuteReader();
            while (r.Read())
                for (int i = 0; i < items.Count; i++) Assign(t[items[i].S].Text, r.IsDBNull(i) ? null : r.GetValue(i));
        }
        catch (SqliteException ex) { throw Fail(ex, sql); }
        W.Done(DoneTok, 0, 0, 0);
    }

    void Assign(string name, object v)
    {
        name = name.ToLowerInvariant();
        if (!vars.ContainsKey(name)) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
        vars[name] = varTypes.TryGetValue(name, out var type) ? Values.Coerce(type, v) : v;
    }

    void Declare(List<Tok> t)
    {
        foreach (var (s, e) in TSql.Commas(t, 1, t.Count))
        {
            string name = t[s].Text.ToLowerInvariant();
            int ti = s + 1;
            if (ti < e && t[ti].Is("as")) ti++;
            vars[name] = null;
            varTypes[name] = ti < e ? t[ti].Text.ToLowerInvariant() : "sql_variant";
            int eq = s;
            while (eq < e && !t[eq].IsOp("=")) eq++;
            if (eq < e) Assign(name, Scalar("SELECT " + rw.Rw(t, eq + 1, e)));
        }
    }

    void Set(List<Tok> t)
    {
        if (t.Count > 2 && t[1].Kind == K.Var)
        {
            string name = t[1].Text;
            object v = Scalar("SELECT " + rw.Rw(t, 3, t.Count));
            if (t[2].IsOp("+=")) v = Funcs.Add(vars.GetValueOrDefault(name.ToLowerInvariant()), v);
            Assign(name, v);
            return;
        }
        // Other SET options, such as IDENTITY_INSERT, ANSI settings or the transaction isolation
        // level, are ignored here, while SQL Server applies them.
        if (t.Count > 2 && t[1].Is("fmtonly")) fmtOnly = t[2].Is("on");
        if (t.Count > 2 && t[1].Is("nocount")) S.NoCount = t[2].Is("on");
    }

    void Use(string db)
    {
        db = db.ToLowerInvariant();
        if (!Server.DbExists(db)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
        if (db == cur) return;
        string old = cur;
        Open(db);
        S.Db = db;
        W.EnvChange(1, db, old);
    }

    // ---- procedures -----------------------------------------------------------------------------------

    void ExecProc(List<Tok> t)
    {
        int i = 1;
        // A leading "@status =" is skipped, so that variable never receives the procedure's return
        // value as it would in SQL Server.
        if (i + 1 < t.Count && t[i].Kind == K.Var && t[i + 1].IsOp("=")) i += 2;
        string name = "";
        while (i < t.Count && (t[i].IsName || t[i].IsOp(".")))
        {
            if (t[i].IsName) name = t[i].Text;
            i++;
        }
        var args = new List<(string, object)>();
        foreach (var (s, e) in TSql.Commas(t, i, t.Count))
        {
            if (t[s].Kind == K.Var && s + 1 < e && t[s + 1].IsOp("="))
                args.Add((t[s].Text.ToLowerInvariant(), Arg(t, s + 2, e)));
            else args.Add(("", Arg(t, s, e)));
        }
        Proc(name, args);
    }

    object Arg(List<Tok> t, int s, int e)
    {
        if (e - s == 1 && t[s].Kind is K.Str or K.Id or K.QId) return t[s].Text;
        if (e - s == 1 && t[s].Kind == K.Var) return vars.GetValueOrDefault(t[s].Text.ToLowerInvariant());
        return Scalar("SELECT " + rw.Rw(t, s, e));
    }

    public void Proc(string name, List<(string Name, object Value)> args)
    {
        string A(int i) => i < args.Count ? Convert.ToString(args[i].Value, CultureInfo.InvariantCulture) : null;
        switch (name.ToLowerInvariant())
        {
            case "sp_executesql":
                {
                    // @params is never parsed and the caller's variables are restored afterwards,
                    // so OUTPUT parameters pass no values back, unlike SQL Server.
                    var saved = vars;
                    vars = new Dictionary<string, object>(vars);
                    foreach (var (n, v) in args)
                        if (n.StartsWith('@') && n != "@stmt" && n != "@params") vars[n] = v;
                    string stmt = args.FirstOrDefault(a => a.Name is "" or "@stmt").Value as string ?? "";
                    try { Batch(stmt); } finally { vars = saved; }
                    return;
                }
            case "sp_tablecollations_100": case "sp_tablecollations_90": TableCollations(A(0)); return;
            case "sp_addlogin": Server.CreateLogin(A(0), A(1) ?? "", A(2)); break;
            case "sp_droplogin": Server.DropLogin(A(0)); break;
            case "sp_password": Server.AlterLogin(A(2) ?? S.Login, A(1), null); break;
            // These system procedures report success without doing anything, whereas SQL Server
            // carries them out.
            case "sp_delete_database_backuphistory": case "sp_grantdbaccess": case "sp_addrolemember": case "sp_droprolemember":
            case "sp_revokedbaccess": case "sp_adduser": case "sp_dropuser": case "sp_changedbowner": case "sp_defaultdb":
            case "sp_configure": case "sp_reset_connection": case "sp_addsrvrolemember": case "sp_change_users_login":
                break;
            default: throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
        }
        W.Done(DoneTok, 0, 0, 0);
    }

    void TableCollations(string target)
    {
        var names = TSql.Lex(target ?? "").Where(x => x.IsName).ToList();
        if (names.Count == 0) throw new SqlError(208, $"Invalid object name '{target}'.");
        string table = names[^1].Text;
        var rows = new List<object[]>();
        using (var c = Cmd("SELECT cid, name FROM pragma_table_info(@t)"))
        {
            c.Parameters.AddWithValue("@t", table);
            using var r = c.ExecuteReader();
            while (r.Read()) rows.Add(new object[] { r.GetInt64(0) + 1, r.GetString(1), null, null });
        }
        if (rows.Count == 0) throw new SqlError(208, $"Invalid object name '{table}'.");
        var cols = new[]
        {
            new Col { Name = "colid", Kind = ColKind.Int }, new Col { Name = "name" },
            new Col { Name = "tds_collation" }, new Col { Name = "collation_name" }
        };
        W.ColMetadata(cols);
        foreach (var row in rows) W.Row(cols, row);
        W.Done(DoneTok, Tds.DoneCount, Tds.CmdSelect, rows.Count);
    }

    // ---- DDL and administration -------------------------------------------------------------------------

    static string Password(List<Tok> t)
    {
        int p = t.FindIndex(x => x.Is("password"));
        return p >= 0 && p + 2 < t.Count ? t[p + 2].Text : null;
    }

    void Create(List<Tok> t)
    {
        string what = t[1].Text.ToLowerInvariant();
        switch (what)
        {
            case "database": Server.CreateDatabase(t[2].Text); break;
            case "login":
                {
                    int d = t.FindIndex(x => x.Is("default_database"));
                    Server.CreateLogin(t[2].Text, Password(t) ?? "", d >= 0 && d + 2 < t.Count ? t[d + 2].Text : null);
                    break;
                }
            // CREATE USER, SCHEMA and ROLE, like their DROP forms below, succeed with no effect.
            case "user": case "schema": case "role": break;
            case "table": Query(rw.CreateTable(t), 0); return;
            case "view":
                {
                    int asAt = TSql.FindKw(t, "as", 2, t.Count);
                    Query("CREATE VIEW " + rw.RwName(t, 2, asAt) + " AS " + rw.Rw(t, asAt + 1, t.Count), 0);
                    return;
                }
            case "index": case "unique": case "clustered": case "nonclustered":
                {
                    int ix = t.FindIndex(x => x.Is("index"));
                    int on = TSql.FindKw(t, "on", ix, t.Count);
                    int open = on + 1;
                    while (open < t.Count && !t[open].IsOp("(")) open++;
                    int close = TSql.Close(t, open, t.Count);
                    var cols = TSql.Commas(t, open + 1, close).Select(r => TSql.Quote(t[r.S].Text) + (r.E - r.S > 1 && t[r.E - 1].Is("desc") ? " DESC" : ""));
                    string unique = t.Take(ix).Any(x => x.Is("unique")) ? "UNIQUE " : "";
                    Query($"CREATE {unique}INDEX {TSql.Quote(t[ix + 1].Text)} ON {rw.RwName(t, on + 1, open)} ({string.Join(", ", cols)})", 0);
                    return;
                }
            default: throw new SqlError(156, $"CREATE {what.ToUpperInvariant()} is not supported by the SQL Server stand-in.", 15);
        }
        W.Done(DoneTok, 0, 0, 0);
    }

    void Drop(List<Tok> t)
    {
        string what = t[1].Text.ToLowerInvariant();
        int s = 2;
        bool ifExists = t.Count > 3 && t[2].Is("if") && t[3].Is("exists");
        if (ifExists) s = 4;
        switch (what)
        {
            case "database":
                foreach (var (a, _) in TSql.Commas(t, s, t.Count))
                {
                    string db = t[a].Text.ToLowerInvariant();
                    if (ifExists && !Server.DbExists(db)) continue;
                    if (db == cur) throw new SqlError(3702, $"Cannot drop database \"{db}\" because it is currently in use.");
                    if (attached.Remove(db)) NonQuery("DETACH DATABASE " + TSql.Quote(db));
                    Server.DropDatabase(db);
                }
                break;
            case "login": Server.DropLogin(t[s].Text); break;
            case "user": case "schema": case "role": break;
            case "table": case "view":
                foreach (var (a, b) in TSql.Commas(t, s, t.Count))
                    Query($"DROP {what.ToUpperInvariant()} {(ifExists ? "IF EXISTS " : "")}{rw.RwName(t, a, b)}", 0);
                return;
            case "index":
                {
                    int on = TSql.FindKw(t, "on", s, t.Count);
                    var names = t.Skip(s).Take((on < 0 ? t.Count : on) - s).Where(x => x.IsName).ToList();
                    Query($"DROP INDEX {(ifExists ? "IF EXISTS " : "")}{TSql.Quote(names[^1].Text)}", 0);
                    return;
                }
            default: throw new SqlError(156, $"DROP {what.ToUpperInvariant()} is not supported by the SQL Server stand-in.", 15);
        }
        W.Done(DoneTok, 0, 0, 0);
    }

    void Alter(List<Tok> t)
    {
        string what = t[1].Text.ToLowerInvariant();
        if (what == "login")
        {
            bool? enable = t.Any(x => x.Is("enable")) ? true : t.Any(x => x.Is("disable")) ? false : null;
            Server.AlterLogin(t[2].Text, Password(t), enable);
        }
        else if (what == "table")
        {
            int add = TSql.FindKw(t, "add", 2, t.Count);
            if (add > 0 && add + 1 < t.Count && !t[add + 1].Is("constraint") && !t[add + 1].Is("primary") && !t[add + 1].Is("foreign"))
            {
                string table = rw.RwName(t, 2, add);
                foreach (var (s, e) in TSql.Commas(t, add + 1, t.Count))
                {
                    var fake = new List<Tok> { new(K.Id, "create"), new(K.Id, "table"), new(K.Id, "x"), new(K.Op, "(") };
                    fake.AddRange(t.Skip(s).Take(e - s));
                    fake.Add(new Tok(K.Op, ")"));
                    string def = rw.CreateTable(fake);
                    def = def[(def.IndexOf('(') + 1)..^1];
                    Query($"ALTER TABLE {table} ADD COLUMN {def}", 0);
                }
                return;
            }
        }
        // Any ALTER other than ALTER LOGIN or an ALTER TABLE … ADD of plain columns, including ADD
        // CONSTRAINT, reports success without changing anything, unlike SQL Server.
        W.Done(DoneTok, 0, 0, 0);
    }

    // ---- bulk copy --------------------------------------------------------------------------------------

    void InsertBulk(List<Tok> t)
    {
        int open = 2;
        while (open < t.Count && !t[open].IsOp("(")) open++;
        S.BulkTable = string.Join("", t.Skip(2).Take(open - 2).Select(x => x.Kind == K.QId ? "[" + x.Text.Replace("]", "]]") + "]" : x.Text));
        W.Done(DoneTok, 0, 0, 0);
    }

    public void BulkLoad(byte[] data)
    {
        string raw = S.BulkTable ?? throw new SqlError(4804, "BULK INSERT data came without an INSERT BULK statement.");
        S.BulkTable = null;
        var nameToks = TSql.Lex(raw);
        string table = rw.RwName(nameToks, 0, nameToks.Count);
        var r = new TdsReader(data);
        if (r.B() != 0x81) throw new SqlError(4804, "Bulk load data must start with COLMETADATA.");
        int n = r.U16();
        var types = new TypeInfo[n];
        var names = new string[n];
        for (int i = 0; i < n; i++) { r.I32(); r.U16(); types[i] = r.ReadTypeInfo(true); names[i] = r.BVarChar(); }
        string sql = $"INSERT INTO {table} ({string.Join(", ", names.Select(TSql.Quote))}) VALUES ({string.Join(", ", Enumerable.Range(0, n).Select(i => "@p" + i))})";
        int count = 0;
        using var tx = C.BeginTransaction();
        using var c = C.CreateCommand();
        c.CommandText = sql;
        c.Transaction = tx;
        var ps = Enumerable.Range(0, n).Select(i => c.Parameters.Add("@p" + i, SqliteType.Text)).ToArray();
        while (r.More)
        {
            byte tok = r.B();
            if (tok != 0xD1) break;
            for (int i = 0; i < n; i++) ps[i].Value = Values.ToSqlite(r.ReadValue(types[i], true));
            try { c.ExecuteNonQuery(); } catch (SqliteException ex) { throw Fail(ex, sql); }
            count++;
        }
        tx.Commit();
        W.Done(0xFD, Tds.DoneCount, Tds.CmdInsert, count);
    }
}

/// <summary>Conversions between client values, SQLite storage and TDS column types.</summary>
static class Values
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly Regex ExactDate = new(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}$");

    public static object ToSqlite(object v) => v switch
    {
        null => DBNull.Value,
        DateTime d => TSql.DateText(d),
        string s => TSql.StrictDate(s) is DateTime d ? TSql.DateText(d) : s,
        bool b => b ? 1L : 0L,
        _ => v
    };

    public static ColKind KindOf(string decl, IEnumerable<object> values, string hint = null)
    {
        if (decl != null)
        {
            switch (decl)
            {
                case "int": case "integer": return values.Any(v => v is long l && (l > int.MaxValue || l < int.MinValue)) ? ColKind.BigInt : ColKind.Int;
                case "bigint": return ColKind.BigInt;
                case "smallint": return ColKind.SmallInt;
                case "tinyint": return ColKind.TinyInt;
                case "bit": return ColKind.Bit;
                // Values of these types are turned into doubles (see ForColumn), so the exact
                // fixed-point values SQL Server returns for money, decimal and numeric are not
                // kept.
                case "float": case "real": case "money": case "smallmoney": case "decimal": case "numeric": case "double": return ColKind.Float;
                case "datetime": case "date": case "smalldatetime": case "datetime2": case "datetimeoffset": return ColKind.DateTime;
                case "ntext": case "text": case "xml": return ColKind.NVarCharMax;
            }
            return values.Any(v => v is string s && s.Length > 4000) ? ColKind.NVarCharMax : ColKind.NVarChar;
        }
        bool text = false, real = false, integer = false, dates = true, big = false, longText = false;
        foreach (var v in values)
        {
            switch (v)
            {
                case null: break;
                case long l: integer = true; big |= l > int.MaxValue || l < int.MinValue; dates = false; break;
                case double: real = true; dates = false; break;
                case string s: text = true; dates &= ExactDate.IsMatch(s); longText |= s.Length > 4000; break;
                default: text = true; dates = false; break;
            }
        }
        if (text) return dates && !integer && !real ? ColKind.DateTime : longText ? ColKind.NVarCharMax : ColKind.NVarChar;
        if (real) return ColKind.Float;
        if (integer) return big ? ColKind.BigInt : ColKind.Int;
        return hint switch { "INTEGER" => ColKind.Int, "REAL" => ColKind.Float, _ => ColKind.NVarChar };
    }

    public static object ForColumn(ColKind k, object v)
    {
        if (v == null) return null;
        switch (k)
        {
            case ColKind.TinyInt: case ColKind.SmallInt: case ColKind.Int: case ColKind.BigInt:
                {
                    long? l = v switch
                    {
                        long x => x,
                        double d => (long)d,
                        string s when long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out var x) => x,
                        string s when double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var d) => (long)d,
                        _ => null
                    };
                    if (l == null) return null;
                    return k switch
                    {
                        ColKind.TinyInt => (long)(byte)l.Value,
                        ColKind.SmallInt => (long)(short)l.Value,
                        ColKind.Int => (long)(int)l.Value,
                        _ => l.Value
                    };
                }
            case ColKind.Bit:
                return v switch
                {
                    long x => x != 0,
                    double d => d != 0,
                    string s => s.Trim() is "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase),
                    _ => null
                };
            case ColKind.Float:
                return v switch
                {
                    long x => (double)x,
                    double d => d,
                    string s when double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var d) => d,
                    _ => null
                };
            case ColKind.DateTime: return TSql.ParseDate(v);
            default: return Text(v);
        }
    }

    public static string Text(object v) => v switch
    {
        null => null,
        string s => s,
        double d => d.ToString(Inv),
        byte[] b => "0x" + Convert.ToHexString(b),
        IFormattable f => f.ToString(null, Inv),
        _ => v.ToString()
    };

    /// <summary>Value of a variable of a declared T-SQL type.</summary>
    public static object Coerce(string type, object v)
    {
        if (v == null || v is DBNull) return null;
        type = type.ToLowerInvariant();
        if (type.Contains("date")) return TSql.ParseDate(v is DateTime ? v : Text(v)) is DateTime d ? TSql.DateText(d) : null;
        // Every integer type and bit is held as a 64-bit value with no range check. A tinyint set
        // to 300 stays 300 and a bit set to 5 stays 5, where SQL Server raises an overflow or
        // stores 1.
        if (type.Contains("int") || type == "bit") return ForColumn(ColKind.BigInt, v);
        if (type is "float" or "real" or "money" or "decimal" or "numeric" or "smallmoney") return ForColumn(ColKind.Float, v);
        // Declared lengths are not applied, so a varchar(3) variable keeps the whole string, which
        // SQL Server would cut to three characters.
        if (type.Contains("char") || type.Contains("text")) return Text(v);
        return v;
    }
}
