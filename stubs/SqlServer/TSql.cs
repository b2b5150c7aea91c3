// Stand-in for Microsoft SQL Server (TDS + T-SQL on SQLite) for this project's tests and local runs.
// This file: the T-SQL tokenizer, the splitting of a batch into statements, and the rewriting of one
// T-SQL statement into SQLite (names, literals, functions, TOP, string '+', UPDATE ... FROM, CREATE TABLE).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStub;

enum K { Id, QId, Str, Num, Var, Op }

sealed class Tok(K kind, string text)
{
    public K Kind = kind;
    public string Text = text;
    public bool Is(string kw) => Kind == K.Id && string.Equals(Text, kw, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string op) => Kind == K.Op && Text == op;
    public bool IsName => Kind is K.Id or K.QId;
    public override string ToString() => Text;
}

sealed class SqlError(int number, string message, byte cls = 16) : Exception(message)
{
    public int Number = number;
    public byte Class = cls;
}

static class TSql
{
    public static List<Tok> Lex(string sql)
    {
        var r = new List<Tok>();
        int i = 0, n = sql.Length;
        while (i < n)
        {
            char c = sql[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && sql[i + 1] == '*')
            {
                int depth = 0;
                do
                {
                    if (sql[i] == '/' && i + 1 < n && sql[i + 1] == '*') { depth++; i += 2; }
                    else if (sql[i] == '*' && i + 1 < n && sql[i + 1] == '/') { depth--; i += 2; }
                    else i++;
                } while (i < n && depth > 0);
                continue;
            }
            if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
            {
                if (c != '\'') i++;
                var sb = new StringBuilder();
                i++;
                while (i < n)
                {
                    if (sql[i] == '\'') { if (i + 1 < n && sql[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                    sb.Append(sql[i++]);
                }
                r.Add(new Tok(K.Str, sb.ToString()));
                continue;
            }
            if (c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : '"';
                var sb = new StringBuilder();
                i++;
                while (i < n)
                {
                    if (sql[i] == close) { if (i + 1 < n && sql[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                    sb.Append(sql[i++]);
                }
                r.Add(new Tok(K.QId, sb.ToString()));
                continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
            {
                int s = i;
                if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                {
                    i += 2;
                    while (i < n && Uri.IsHexDigit(sql[i])) i++;
                    r.Add(new Tok(K.Num, "X'" + sql[(s + 2)..i] + "'"));
                    continue;
                }
                while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || sql[i + 1] == '-' || sql[i + 1] == '+'))
                {
                    i += 2;
                    while (i < n && char.IsDigit(sql[i])) i++;
                }
                r.Add(new Tok(K.Num, sql[s..i]));
                continue;
            }
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#' || c > 127)
            {
                int s = i++;
                while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '@' or '#' or '$' || (sql[i] > 127 && !char.IsWhiteSpace(sql[i]) && !char.IsPunctuation(sql[i]))))
                    i++;
                string w = sql[s..i];
                r.Add(new Tok(c == '@' ? K.Var : K.Id, w));
                continue;
            }
            string op = i + 1 < n ? sql.Substring(i, 2) : "";
            if (op is "<>" or "!=" or "<=" or ">=" or "!<" or "!>" or "+=" or "-=")
            {
                r.Add(new Tok(K.Op, op)); i += 2; continue;
            }
            r.Add(new Tok(K.Op, c.ToString()));
            i++;
        }
        return r;
    }

    static readonly HashSet<string> Starters = new(StringComparer.OrdinalIgnoreCase)
    {
        "select", "insert", "update", "delete", "truncate", "declare", "set", "use", "exec", "execute", "print", "if", "else",
        "while", "begin", "end", "create", "drop", "alter", "return", "commit", "rollback", "grant", "revoke", "deny", "dbcc",
        "checkpoint", "go", "save", "break", "continue", "merge", "with"
    };

    /// <summary>Splits a batch into statements; BEGIN, END and ELSE become statements of their own.</summary>
    public static List<List<Tok>> Split(List<Tok> toks)
    {
        var res = new List<List<Tok>>();
        var cur = new List<Tok>();
        int depth = 0, caseDepth = 0;
        void Flush() { if (cur.Count > 0) res.Add(cur); cur = new List<Tok>(); }
        for (int i = 0; i < toks.Count; i++)
        {
            var t = toks[i];
            if (depth == 0 && t.IsOp(";")) { Flush(); continue; }
            bool blockEnd = t.Is("end") && caseDepth == 0;
            if (depth == 0 && caseDepth == 0 && t.Kind == K.Id && cur.Count > 0 && Starters.Contains(t.Text) && StartsNew(cur, t, blockEnd))
                Flush();
            cur.Add(t);
            if (t.IsOp("(")) depth++;
            else if (t.IsOp(")")) depth = Math.Max(0, depth - 1);
            else if (t.Is("case")) caseDepth++;
            else if (t.Is("end") && caseDepth > 0) caseDepth--;
            if (depth == 0 && cur.Count == 1 && (blockEnd || t.Is("else") ||
                (t.Is("begin") && !(i + 1 < toks.Count && (toks[i + 1].Is("tran") || toks[i + 1].Is("transaction") || toks[i + 1].Is("try") || toks[i + 1].Is("catch"))))))
                Flush();
        }
        Flush();
        return res;
    }

    static bool StartsNew(List<Tok> cur, Tok t, bool blockEnd)
    {
        var first = cur[0];
        var prev = cur[^1];
        string kw = t.Text.ToLowerInvariant();
        switch (kw)
        {
            case "end": return blockEnd;
            case "else": return true;
            case "with": return false;
            case "select":
                if (prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect")) return false;
                if (first.Is("insert") && !cur.Any(x => x.Is("select") || x.Is("values"))) return false;
                if ((first.Is("create") || first.Is("alter")) && cur.Any(x => x.Is("view"))) return false;
                return true;
            case "set": return !(first.Is("update") || first.Is("alter"));
            case "update": case "delete": case "insert": return !(prev.Is("on") || prev.Is("for") || prev.Is("after") || prev.Is(","));
            case "begin": case "commit": case "rollback": return !(prev.Is("with") || first.Is("alter"));
            case "drop": case "alter": return !first.Is("alter");
            default: return true;
        }
    }

    // ---- literals -----------------------------------------------------------------------------------

    const string TimeRx = @"(?:[ T]+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:\.(\d{1,7}))?)?\s*([AaPp][Mm])?)?\s*$";
    static readonly Regex YmdRx = new(@"^\s*(\d{4})[-/.](\d{1,2})[-/.](\d{1,2})" + TimeRx);
    static readonly Regex MdyRx = new(@"^\s*(\d{1,2})/(\d{1,2})/(\d{4})" + TimeRx);

    /// <summary>A full date (optional time): year first as the app sends it (zh-CN, ISO), or m/d/yyyy
    /// (us_english, the session language); else null.</summary>
    public static DateTime? StrictDate(string s)
    {
        if (s == null || s.Length > 40) return null;
        var m = YmdRx.Match(s);
        bool ymd = m.Success;
        if (!ymd && !(m = MdyRx.Match(s)).Success) return null;
        int G(int i) => m.Groups[i].Success ? int.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture) : 0;
        int h = G(4);
        if (m.Groups[8].Success) { bool pm = char.ToUpperInvariant(m.Groups[8].Value[0]) == 'P'; if (pm && h < 12) h += 12; if (!pm && h == 12) h = 0; }
        // The fractional-seconds group is matched but not used, so '2020-01-02 10:00:00.500'
        // becomes 10:00:00 with no milliseconds here, whereas SQL Server's datetime keeps them to
        // about 3 ms.
        try { return ymd ? new DateTime(G(1), G(2), G(3), h, G(5), G(6)) : new DateTime(G(3), G(1), G(2), h, G(5), G(6)); } catch { return null; }
    }

    /// <summary>Any date text the engine meets in a date context (columns, DATEDIFF arguments).</summary>
    public static DateTime? ParseDate(object v)
    {
        if (v is DateTime d) return d;
        if (v is not string s) return null;
        var sd = StrictDate(s);
        if (sd != null) return sd;
        if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var r)) return r;
        if (DateTime.TryParseExact(s.Trim(), new[] { "yyyyMMdd", "yyyyMMdd HH:mm:ss", "HH:mm:ss", "HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out r)) return r;
        return null;
    }

    public static string DateText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    public static string Literal(string s)
    {
        // Every string literal that reads as a full date is rewritten to yyyy-MM-dd HH:mm:ss in
        // any context, so SELECT '2020/1/2' returns '2020-01-02 00:00:00' here, whereas SQL Server
        // returns the string as written unless it is converted to a date type.
        var d = StrictDate(s);
        if (d != null) s = DateText(d.Value);
        return "'" + s.Replace("'", "''") + "'";
    }

    public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    public static string NameText(Tok t) => t.Kind == K.QId ? Quote(t.Text) : t.Text;

    /// <summary>Finds the index of the ')' matching the '(' at i.</summary>
    public static int Close(List<Tok> t, int i, int e)
    {
        int depth = 0;
        for (int j = i; j < e; j++)
        {
            if (t[j].IsOp("(")) depth++;
            else if (t[j].IsOp(")") && --depth == 0) return j;
        }
        throw new SqlError(102, "Incorrect syntax near '('.");
    }

    /// <summary>Splits [s,e) at commas of depth 0.</summary>
    public static List<(int S, int E)> Commas(List<Tok> t, int s, int e)
    {
        var r = new List<(int, int)>();
        int depth = 0, start = s;
        for (int j = s; j < e; j++)
        {
            if (t[j].IsOp("(")) depth++;
            else if (t[j].IsOp(")")) depth--;
            else if (depth == 0 && t[j].IsOp(",")) { r.Add((start, j)); start = j + 1; }
        }
        if (e > start) r.Add((start, e));
        return r;
    }

    public static int FindKw(List<Tok> t, string kw, int s, int e)
    {
        int depth = 0;
        for (int j = s; j < e; j++)
        {
            if (t[j].IsOp("(")) depth++;
            else if (t[j].IsOp(")")) depth--;
            else if (depth == 0 && t[j].Is(kw)) return j;
        }
        return -1;
    }
}

/// <summary>Rewrites T-SQL tokens into SQLite text. MapDb turns a database name into an attached schema.</summary>
sealed class Rewriter(Func<string, string> mapDb, Func<string> currentDb)
{
    static readonly HashSet<string> Reserved = new(StringComparer.OrdinalIgnoreCase)
    {
        "select", "from", "where", "and", "or", "not", "as", "on", "join", "inner", "left", "right", "outer", "full", "cross",
        "group", "order", "by", "having", "union", "all", "distinct", "top", "set", "values", "into", "insert", "update",
        "delete", "like", "in", "is", "between", "when", "then", "else", "end", "asc", "desc", "exists", "if", "begin",
        "with", "limit", "escape", "collate", "over", "partition", "truncate", "table", "create", "drop", "alter", "view",
        "index", "primary", "key", "default", "references", "constraint", "unique", "exec", "declare", "use", "except",
        "intersect", "percent", "ties", "option", "nolock", "offset", "fetch", "next", "rows", "only", "case"
    };

    public string Rw(List<Tok> t) => Rw(t, 0, t.Count);

    public string Rw(List<Tok> t, int s, int e)
    {
        var sb = new StringBuilder();
        string limit = null;
        for (int i = s; i < e;)
        {
            var k = t[i];
            if (k.Is("top") && i > s && (t[i - 1].Is("select") || t[i - 1].Is("distinct") || t[i - 1].Is("all")))
            {
                int j = i + 1;
                if (j < e && t[j].IsOp("(")) { int c = TSql.Close(t, j, e); limit = Rw(t, j + 1, c); j = c + 1; }
                else { limit = t[j].Kind == K.Var ? t[j].Text.ToLowerInvariant() : t[j].Text; j++; }
                // PERCENT and WITH TIES are skipped, so TOP (10) PERCENT returns at most 10 rows
                // and tied rows past the limit are cut, whereas SQL Server returns that percentage
                // of the rows and includes the ties.
                if (j < e && t[j].Is("percent")) j++;
                if (j + 1 < e && t[j].Is("with") && t[j + 1].Is("ties")) j += 2;
                i = j;
                continue;
            }
            if (k.Is("with") && i + 2 < e && t[i + 1].IsOp("(") && t[i + 2].Is("nolock"))
            {
                i = TSql.Close(t, i + 1, e) + 1;
                continue;
            }
            if (StartsOperand(t, i, e))
            {
                sb.Append(Additive(t, ref i, e)).Append(' ');
                continue;
            }
            sb.Append(Plain(k)).Append(' ');
            i++;
        }
        if (limit != null) sb.Append(" LIMIT ").Append(limit);
        return sb.ToString();
    }

    static string Plain(Tok k) => k.Kind switch
    {
        K.Str => TSql.Literal(k.Text),
        K.QId => TSql.Quote(k.Text),
        K.Var => Var(k.Text),
        _ => k.Text
    };

    static string Var(string v) => v.ToLowerInvariant() switch
    {
        "@@trancount" or "@@error" or "@@nestlevel" => "0",
        "@@identity" => "last_insert_rowid()",
        "@@rowcount" => "changes()",
        "@@spid" => "51",
        "@@version" => "'Microsoft SQL Server 2016 (stand-in on SQLite)'",
        "@@servername" => "'SQLSTUB'",
        _ => v.ToLowerInvariant()
    };

    bool StartsOperand(List<Tok> t, int i, int e)
    {
        var k = t[i];
        switch (k.Kind)
        {
            case K.Str: case K.Num: case K.Var: case K.QId: return true;
            case K.Op: return k.Text is "(" or "-" or "+" or "~";
        }
        if (k.Is("case") || k.Is("null")) return true;
        if ((k.Is("left") || k.Is("right")) && i + 1 < e && t[i + 1].IsOp("(")) return true;
        return !Reserved.Contains(k.Text);
    }

    string Additive(List<Tok> t, ref int i, int e)
    {
        string left = Multiplicative(t, ref i, e);
        while (i + 1 < e && (t[i].IsOp("+") || t[i].IsOp("-")) && StartsOperand(t, i + 1, e))
        {
            bool plus = t[i].IsOp("+");
            i++;
            string right = Multiplicative(t, ref i, e);
            left = plus ? NoCase($"tsql_add({left}, {right})") : $"{left} - {right}";
        }
        return left;
    }

    string Multiplicative(List<Tok> t, ref int i, int e)
    {
        string left = Unary(t, ref i, e);
        while (i + 1 < e && (t[i].IsOp("*") || t[i].IsOp("/") || t[i].IsOp("%")) && StartsOperand(t, i + 1, e))
        {
            string op = t[i].Text;
            i++;
            left = $"{left} {op} {Unary(t, ref i, e)}";
        }
        return left;
    }

    string Unary(List<Tok> t, ref int i, int e)
    {
        if (t[i].Kind == K.Op && t[i].Text is "-" or "+" or "~")
        {
            string op = t[i].Text;
            i++;
            return i < e ? op + Unary(t, ref i, e) : op;
        }
        return Primary(t, ref i, e);
    }

    string Primary(List<Tok> t, ref int i, int e)
    {
        var k = t[i];
        if (k.IsOp("("))
        {
            int c = TSql.Close(t, i, e);
            string inner = Rw(t, i + 1, c);
            i = c + 1;
            return "(" + inner + ")";
        }
        if (k.Is("case"))
        {
            int depth = 0, j = i;
            for (; j < e; j++)
            {
                if (t[j].Is("case")) depth++;
                else if (t[j].Is("end") && --depth == 0) break;
            }
            string inner = Rw(t, i + 1, Math.Min(j, e));
            i = Math.Min(j + 1, e);
            return "case " + inner + " end";
        }
        if (k.Kind is K.Str or K.Num or K.Var || k.Is("null")) { i++; return Plain(k); }

        // name chain: a.b.c, a..c, t.*, or a function call
        var parts = new List<Tok> { k };
        int p = i + 1;
        bool star = false;
        while (p < e && t[p].IsOp("."))
        {
            if (p + 1 < e && t[p + 1].IsName) { parts.Add(t[p + 1]); p += 2; }
            else if (p + 1 < e && t[p + 1].IsOp(".")) { parts.Add(new Tok(K.Id, "")); p++; }
            else if (p + 1 < e && t[p + 1].IsOp("*")) { star = true; p += 2; break; }
            else break;
        }
        if (!star && parts.Count == 1 && k.Kind == K.Id && p < e && t[p].IsOp("("))
        {
            int c = TSql.Close(t, p, e);
            string call = Function(k.Text.ToLowerInvariant(), t, p + 1, c);
            i = c + 1;
            return call;
        }
        i = p;
        return Chain(parts) + (star ? ".*" : "");
    }

    /// <summary>db.dbo.t → schema.t (the current database is "main"), dbo.t → t.</summary>
    public string Chain(List<Tok> parts)
    {
        var names = parts.Select(x => x.Text).ToList();
        var texts = parts.Select(TSql.NameText).ToList();
        switch (string.Join(".", names.Where(x => !x.Equals("dbo", StringComparison.OrdinalIgnoreCase))).ToLowerInvariant())
        {
            case "sysobjects": case "sys.objects": case "sys.tables": case "sys.views":
                const string kind = "CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'X' END";
                return $"(SELECT name, rowid AS id, rowid AS object_id, {kind} AS xtype, {kind} AS type FROM sqlite_master WHERE type IN ('table', 'view'))";
            case "sysdatabases": case "sys.databases": return mapDb("master") + ".sysdatabases";
            case "syslogins": case "sys.sql_logins": case "sys.server_principals": return mapDb("master") + ".syslogins";
        }
        if (names.Count >= 3 && (names[1] == "" || names[1].Equals("dbo", StringComparison.OrdinalIgnoreCase)) && names[0] != "")
        {
            string schema = mapDb(names[0]);
            texts = new List<string> { schema }.Concat(texts.Skip(2)).ToList();
        }
        else
        {
            while (texts.Count > 1 && (names[0] == "" || names[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)))
            { texts.RemoveAt(0); names.RemoveAt(0); }
        }
        return string.Join(".", texts);
    }

    string Function(string name, List<Tok> t, int s, int e)
    {
        var args = TSql.Commas(t, s, e);
        string A(int n) => n < args.Count ? Rw(t, args[n].S, args[n].E) : "NULL";
        string Unit(int n) => n < args.Count ? "'" + t[args[n].S].Text.ToLowerInvariant() + "'" : "''";
        string All() => Rw(t, s, e);
        switch (name)
        {
            case "isnull": return $"ifnull({All()})";
            case "getdate": case "sysdatetime": case "current_timestamp": return "datetime('now','localtime')";
            case "getutcdate": case "sysutcdatetime": return "datetime('now')";
            case "len": return $"length(rtrim({A(0)}))";
            // SQLite's length counts the characters of text, whereas SQL Server's DATALENGTH
            // counts bytes, for example 2 per character of nvarchar.
            case "datalength": return $"length({A(0)})";
            // The table argument of IDENT_CURRENT is ignored and the connection's last inserted
            // rowid is returned, whereas SQL Server gives the last identity value of that table
            // from any session.
            case "scope_identity": case "ident_current": return "last_insert_rowid()";
            case "datediff": return $"tsql_datediff({Unit(0)}, {A(1)}, {A(2)})";
            case "dateadd": return $"tsql_dateadd({Unit(0)}, {A(1)}, {A(2)})";
            case "datepart": return $"tsql_datepart({Unit(0)}, {A(1)})";
            case "year": case "month": case "day": return $"tsql_datepart('{name}', {A(0)})";
            // A third argument of CHARINDEX, the start position, is dropped here, whereas SQL
            // Server starts the search at that position.
            case "charindex": return $"instr({A(1)}, {A(0)})";
            case "substring": return NoCase($"substr({All()})");
            case "left": return NoCase($"substr({A(0)}, 1, {A(1)})");
            case "right": return NoCase($"substr({A(0)}, -({A(1)}))");
            // Gives 32 lowercase hex digits without hyphens, whereas SQL Server's NEWID returns a
            // uniqueidentifier shown as uppercase hex in 8-4-4-4-12 groups.
            case "newid": return "lower(hex(randomblob(16)))";
            case "db_name": return TSql.Literal(currentDb());
            // Always 'dbo' here, whereas SQL Server's SUSER_SNAME and SUSER_NAME return the login
            // name of the session.
            case "suser_sname": case "user_name": case "suser_name": return "'dbo'";
            case "count_big": return $"count({All()})";
            case "object_id":
                return $"(select rowid from sqlite_master where name = tsql_lastpart({A(0)}) and type in ('table','view'))";
            case "convert":
                {
                    string type = TypeName(t, args[0].S, args[0].E);
                    return NoCase($"tsql_cast({A(1)}, '{type}', {(args.Count > 2 ? A(2) : "NULL")})");
                }
            case "cast":
                {
                    int asAt = TSql.FindKw(t, "as", s, e);
                    if (asAt < 0) return $"({All()})";
                    return NoCase($"tsql_cast({Rw(t, s, asAt)}, '{TypeName(t, asAt + 1, e)}', NULL)");
                }
            default: return $"{name}({All()})";
        }
    }

    // SQL Server's default collation is case-insensitive; SQLite compares a function's text result as
    // BINARY unless it is given a collation, as the columns are (numbers are not affected)
    static string NoCase(string expr) => $"({expr} COLLATE NOCASE)";

    static string TypeName(List<Tok> t, int s, int e) =>
        s < e ? string.Concat(t.Skip(s).Take(e - s).Select(x => x.Text)).ToLowerInvariant().Replace("'", "") : "nvarchar";

    // ---- statements with their own shape ----------------------------------------------------------------

    /// <summary>UPDATE T SET ... FROM T JOIN ... WHERE ... → SQLite UPDATE ... FROM (subquery).</summary>
    public string Update(List<Tok> t)
    {
        int setAt = TSql.FindKw(t, "set", 1, t.Count);
        int fromAt = setAt < 0 ? -1 : TSql.FindKw(t, "from", setAt, t.Count);
        if (fromAt < 0) return Rw(t);
        int whereAt = TSql.FindKw(t, "where", fromAt, t.Count);
        int end = whereAt < 0 ? t.Count : whereAt;
        string target = t[setAt - 1].Text;
        // find the target in the FROM list: as a table (maybe aliased) or as an alias
        string table = null, rowRef = null;
        for (int j = fromAt + 1; j < end; j++)
        {
            if (!t[j].IsName || !(j == fromAt + 1 || t[j - 1].Is("join") || t[j - 1].IsOp(","))) continue;
            int q = j;
            while (q + 1 < end && t[q + 1].IsOp("."))
            {
                int nx = q + 2;
                while (nx < end && t[nx].IsOp(".")) nx++;
                if (nx < end && t[nx].IsName) q = nx; else break;
            }
            var last = t[q];
            int a = q + 1;
            if (a < end && t[a].Is("as")) a++;
            Tok alias = a < end && t[a].IsName && !Reserved.Contains(t[a].Text) ? t[a] : null;
            if (last.Text.Equals(target, StringComparison.OrdinalIgnoreCase))
            {
                table = Rw(t, j, q + 1); rowRef = (alias != null ? TSql.NameText(alias) : table) + ".rowid"; break;
            }
            if (alias != null && alias.Text.Equals(target, StringComparison.OrdinalIgnoreCase))
            {
                table = Rw(t, j, q + 1); rowRef = TSql.NameText(alias) + ".rowid"; break;
            }
        }
        if (table == null) return Rw(t);
        var sets = new List<string>();
        var exprs = new List<string>();
        foreach (var (s, e) in TSql.Commas(t, setAt + 1, fromAt))
        {
            int eq = s;
            while (eq < e && !t[eq].IsOp("=")) eq++;
            sets.Add(TSql.NameText(t[eq - 1]) + " = _u.v" + sets.Count);
            exprs.Add(Rw(t, eq + 1, e) + " AS v" + exprs.Count);
        }
        string where = whereAt < 0 ? "" : " WHERE " + Rw(t, whereAt + 1, t.Count);
        return $"UPDATE {table} SET {string.Join(", ", sets)} FROM (SELECT {rowRef} AS _rid, {string.Join(", ", exprs)} FROM {Rw(t, fromAt + 1, end)}{where}) AS _u WHERE {table}.rowid = _u._rid";
    }

    static readonly string[] TextTypes = { "char", "nchar", "varchar", "nvarchar", "text", "ntext", "xml", "sysname", "uniqueidentifier", "time" };

    /// <summary>CREATE TABLE with T-SQL column definitions → SQLite, keeping the declared type names.</summary>
    public string CreateTable(List<Tok> t)
    {
        int open = 2;
        while (open < t.Count && !t[open].IsOp("(")) open++;
        string name = RwName(t, 2, open);
        int close = TSql.Close(t, open, t.Count);
        var cols = new List<(string Name, string Type, bool Identity, string Opts)>();
        var pk = new List<string>();
        var extra = new List<string>();
        foreach (var (s, e) in TSql.Commas(t, open + 1, close))
        {
            int i = s;
            if (t[i].Is("constraint")) i += 2;
            if (t[i].Is("primary") || t[i].Is("unique"))
            {
                bool isPk = t[i].Is("primary");
                int o = i; while (o < e && !t[o].IsOp("(")) o++;
                if (o >= e) continue;
                int c = TSql.Close(t, o, e);
                var names = TSql.Commas(t, o + 1, c).Select(r => t[r.S].Text).ToList();
                if (isPk) pk.AddRange(names); else extra.Add("UNIQUE (" + string.Join(", ", names.Select(TSql.Quote)) + ")");
                continue;
            }
            // FOREIGN KEY, CHECK and INDEX entries are dropped, so none of them is created or
            // enforced here, whereas SQL Server keeps and enforces them.
            if (t[i].Is("foreign") || t[i].Is("check") || t[i].Is("index")) continue;
            string col = t[i].Text;
            i++;
            string type = "nvarchar";
            if (i < e && t[i].IsName)
            {
                type = t[i].Text.ToLowerInvariant();
                i++;
                if (i < e && t[i].IsOp("("))
                {
                    int c = TSql.Close(t, i, e);
                    type += "(" + string.Join("", t.Skip(i + 1).Take(c - i - 1).Select(x => x.Text)).ToLowerInvariant() + ")";
                    i = c + 1;
                }
            }
            bool identity = false;
            var rest = new StringBuilder();
            while (i < e)
            {
                var k = t[i];
                // The seed and increment of IDENTITY are skipped. AUTOINCREMENT starts at 1 and
                // steps by 1, so IDENTITY(100, 10) gives 1, 2 and so on here instead of 100, 110.
                // An identity column that is not the only key column gets no automatic value at
                // all.
                if (k.Is("identity")) { identity = true; i++; if (i < e && t[i].IsOp("(")) i = TSql.Close(t, i, e) + 1; continue; }
                if (k.Is("primary")) { pk.Add(col); i += 2; continue; }
                if (k.Is("not") && i + 1 < e && t[i + 1].Is("null")) { rest.Append(" NOT NULL"); i += 2; continue; }
                if (k.Is("unique")) { rest.Append(" UNIQUE"); i++; continue; }
                if (k.Is("constraint") || k.Is("collate")) { i += 2; continue; }
                if (k.Is("default"))
                {
                    int j = i + 1;
                    if (j < e && t[j].IsOp("(")) j = TSql.Close(t, j, e) + 1;
                    else
                    {
                        if (j < e && t[j].IsOp("-")) j++;
                        j++;
                        if (j < e && t[j].IsOp("(")) j = TSql.Close(t, j, e) + 1;
                    }
                    rest.Append(" DEFAULT (" + Rw(t, i + 1, Math.Min(j, e)) + ")");
                    i = j;
                    continue;
                }
                if (k.Is("references") || k.Is("check") || k.Is("foreign")) break;
                i++;   // NULL, CLUSTERED, ROWGUIDCOL, SPARSE, ...
            }
            cols.Add((col, type, identity, rest.ToString()));
        }
        string idCol = cols.FirstOrDefault(c => c.Identity).Name;
        bool idIsPk = idCol != null && (pk.Count == 0 || (pk.Count == 1 && pk[0].Equals(idCol, StringComparison.OrdinalIgnoreCase)));
        var defs = new List<string>();
        foreach (var c in cols)
        {
            if (c.Identity && idIsPk) { defs.Add(TSql.Quote(c.Name) + " integer PRIMARY KEY AUTOINCREMENT"); continue; }
            bool text = TextTypes.Any(x => c.Type.StartsWith(x, StringComparison.Ordinal));
            defs.Add(TSql.Quote(c.Name) + " " + c.Type + (text ? " COLLATE NOCASE" : "") + c.Opts);
        }
        if (pk.Count > 0 && !idIsPk) defs.Add("PRIMARY KEY (" + string.Join(", ", pk.Select(TSql.Quote)) + ")");
        defs.AddRange(extra);
        return $"CREATE TABLE {name} ({string.Join(", ", defs)})";
    }

    /// <summary>A (possibly multi-part) object name in [s,e).</summary>
    public string RwName(List<Tok> t, int s, int e)
    {
        var parts = new List<Tok>();
        for (int i = s; i < e; i++)
        {
            if (t[i].IsName) parts.Add(t[i]);
            else if (t[i].IsOp(".") && i + 1 < e && t[i + 1].IsOp(".")) parts.Add(new Tok(K.Id, ""));
        }
        return Chain(parts);
    }
}
