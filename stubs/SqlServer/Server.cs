// Stand-in for Microsoft SQL Server (TDS + T-SQL on SQLite) for this project's tests and local runs.
// This file: the data folder (one SQLite file per database, master.db keeps logins and the database
// list) and the SQLite functions that give T-SQL semantics (string '+', DATEDIFF, CONVERT, ...).
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServerStub;

static class Server
{
    public static string DataDir = "data";
    public static string SaPassword = "Sa123456";
    /// <summary>One request runs at a time: SQLite files see a single writer and no lock waits.</summary>
    public static readonly object Gate = new();

    public static string DbPath(string db) => Path.Combine(DataDir, db.ToLowerInvariant() + ".db");
    public static bool DbExists(string db) => File.Exists(DbPath(db));

    public static SqliteConnection Connect(string db, bool create = false)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder
        {
            DataSource = DbPath(db),
            Mode = create ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite,
            Pooling = false
        }.ToString());
        c.Open();
        using (var p = c.CreateCommand())
        {
            // a stand-in for tests: no fsync per statement (each statement commits on its own)
            p.CommandText = "PRAGMA synchronous = OFF";
            p.ExecuteNonQuery();
        }
        Funcs.Register(c);
        return c;
    }

    static void Master(string sql, params (string, object)[] ps)
    {
        using var c = Connect("master", true);
        using var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (k, v) in ps) cmd.Parameters.AddWithValue(k, v ?? (object)DBNull.Value);
        cmd.ExecuteNonQuery();
    }

    static object MasterScalar(string sql, params (string, object)[] ps)
    {
        using var c = Connect("master", true);
        using var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (k, v) in ps) cmd.Parameters.AddWithValue(k, v ?? (object)DBNull.Value);
        var r = cmd.ExecuteScalar();
        return r is DBNull ? null : r;
    }

    public static void Init(string dataDir, string saPassword)
    {
        DataDir = dataDir;
        SaPassword = saPassword;
        Directory.CreateDirectory(DataDir);
        Master("""
            CREATE TABLE IF NOT EXISTS syslogins (loginname nvarchar(128) COLLATE NOCASE PRIMARY KEY, name nvarchar(128) COLLATE NOCASE,
              password nvarchar(128), dbname nvarchar(128) COLLATE NOCASE DEFAULT ('master'), isdisabled int DEFAULT 0,
              createdate datetime DEFAULT (datetime('now','localtime')));
            CREATE TABLE IF NOT EXISTS sysdatabases (name nvarchar(128) COLLATE NOCASE PRIMARY KEY, dbid int,
              filename nvarchar(260), crdate datetime DEFAULT (datetime('now','localtime')));
            DELETE FROM sysdatabases;
            """);
        Master("INSERT INTO syslogins (loginname, name, password) VALUES ('sa', 'sa', @p) ON CONFLICT(loginname) DO UPDATE SET password = @p, isdisabled = 0",
            ("@p", saPassword));
        int id = 1;
        foreach (var f in Directory.GetFiles(DataDir, "*.db").Order())
            Master("INSERT INTO sysdatabases (name, dbid, filename) VALUES (@n, @i, @f)",
                ("@n", Path.GetFileNameWithoutExtension(f)), ("@i", id++), ("@f", Path.GetFullPath(f)));
    }

    public static void CreateDatabase(string db)
    {
        db = db.ToLowerInvariant();
        if (DbExists(db)) throw new SqlError(1801, $"Database '{db}' already exists. Choose a different database name.");
        Connect(db, true).Dispose();
        Master("INSERT OR REPLACE INTO sysdatabases (name, dbid, filename) VALUES (@n, (SELECT ifnull(max(dbid), 0) + 1 FROM sysdatabases), @f)",
            ("@n", db), ("@f", Path.GetFullPath(DbPath(db))));
    }

    public static void DropDatabase(string db)
    {
        db = db.ToLowerInvariant();
        if (db is "master" or "tempdb" or "msdb" or "model") throw new SqlError(3708, $"Cannot drop the database '{db}' because it is a system database.");
        if (!DbExists(db)) throw new SqlError(3701, $"Cannot drop the database '{db}', because it does not exist or you do not have permission.");
        // No in-use check is made before the files are deleted, whereas SQL Server refuses to drop
        // a database that is in use (error 3702).
        foreach (var suffix in new[] { "", "-journal", "-wal", "-shm" })
            File.Delete(DbPath(db) + suffix);
        Master("DELETE FROM sysdatabases WHERE name = @n", ("@n", db));
    }

    public static bool CheckLogin(string user, string password, out string defaultDb)
    {
        defaultDb = "master";
        using var c = Connect("master", true);
        using var cmd = c.CreateCommand();
        cmd.CommandText = "SELECT password, dbname, isdisabled FROM syslogins WHERE loginname = @u";
        cmd.Parameters.AddWithValue("@u", user ?? "");
        using var r = cmd.ExecuteReader();
        if (!r.Read() || r.GetString(0) != password || r.GetInt64(2) != 0) return false;
        defaultDb = r.IsDBNull(1) ? "master" : r.GetString(1);
        return true;
    }

    /// <summary>
    /// No password policy is checked here, whereas SQL Server applies the Windows password policy
    /// to a new SQL login by default (CHECK_POLICY ON).
    /// </summary>
    public static void CreateLogin(string user, string password, string defaultDb)
    {
        if (MasterScalar("SELECT 1 FROM syslogins WHERE loginname = @u", ("@u", user)) != null)
            throw new SqlError(15025, $"The server principal '{user}' already exists.");
        Master("INSERT INTO syslogins (loginname, name, password, dbname) VALUES (@u, @u, @p, @d)",
            ("@u", user), ("@p", password), ("@d", (defaultDb ?? "master").ToLowerInvariant()));
    }

    public static void AlterLogin(string user, string password, bool? enable)
    {
        if (MasterScalar("SELECT 1 FROM syslogins WHERE loginname = @u", ("@u", user)) == null)
            throw new SqlError(15151, $"Cannot alter the login '{user}', because it does not exist or you do not have permission.");
        if (password != null) Master("UPDATE syslogins SET password = @p WHERE loginname = @u", ("@u", user), ("@p", password));
        if (enable != null) Master("UPDATE syslogins SET isdisabled = @d WHERE loginname = @u", ("@u", user), ("@d", enable.Value ? 0 : 1));
    }

    /// <summary>
    /// Dropping a login that does not exist deletes nothing and raises no error here, whereas SQL
    /// Server fails with error 15151.
    /// </summary>
    public static void DropLogin(string user)
    {
        if (string.Equals(user, "sa", StringComparison.OrdinalIgnoreCase)) throw new SqlError(15405, "Cannot drop the login 'sa'.");
        Master("DELETE FROM syslogins WHERE loginname = @u", ("@u", user));
    }
}

/// <summary>SQLite functions that the rewritten T-SQL calls.</summary>
static class Funcs
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static bool Nul(object o) => o is null or DBNull;

    public static void Register(SqliteConnection c)
    {
        c.CreateFunction<object, object, object>("tsql_add", Add, true);
        c.CreateFunction<string, object, object, object>("tsql_datediff", DateDiff, true);
        c.CreateFunction<string, object, object, object>("tsql_dateadd", DateAdd, true);
        c.CreateFunction<string, object, object>("tsql_datepart", DatePart, true);
        c.CreateFunction<object, string, object, object>("tsql_cast", Cast, true);
        c.CreateFunction<object, object>("tsql_lastpart", v => Nul(v) ? null : TSql.Lex(v.ToString()).LastOrDefault(x => x.IsName)?.Text, true);
    }

    /// <summary>T-SQL '+': adds numbers, joins text; NULL if either side is NULL.</summary>
    public static object Add(object a, object b)
    {
        if (Nul(a) || Nul(b)) return null;
        bool na = a is long or double, nb = b is long or double;
        if (na && nb) return a is long x && b is long y ? (object)(x + y) : Convert.ToDouble(a, Inv) + Convert.ToDouble(b, Inv);
        if (na != nb)
        {
            string s = (na ? b : a) as string;
            object n = na ? a : b;
            if (s != null && n is long ln && long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out var ls)) return ln + ls;
            if (s != null && double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var ds)) return Convert.ToDouble(n, Inv) + ds;
        }
        // Text that does not parse as a number is joined to the number as text, so 'a' + 1 gives
        // 'a1' here, whereas SQL Server raises a conversion error. '1.5' + 1 gives 2.5 here, where
        // SQL Server fails to convert '1.5' to int.
        return Values.Text(a) + Values.Text(b);
    }

    static DateTime? D(object v) => Nul(v) ? null : TSql.ParseDate(v is string ? v : Values.Text(v));

    static string Unit(string u) => (u ?? "").ToLowerInvariant() switch
    {
        "yy" or "yyyy" or "year" => "year",
        "qq" or "q" or "quarter" => "quarter",
        "mm" or "m" or "month" => "month",
        "dy" or "y" or "dayofyear" => "dayofyear",
        "dd" or "d" or "day" => "day",
        "wk" or "ww" or "week" => "week",
        "dw" or "w" or "weekday" => "weekday",
        "hh" or "hour" => "hour",
        "mi" or "n" or "minute" => "minute",
        "ss" or "s" or "second" => "second",
        "ms" or "millisecond" => "millisecond",
        var x => throw new SqliteException($"'{x}' is not a recognized datepart option.", 1)
    };

    /// <summary>DATEDIFF counts the boundaries of the unit crossed between a and b.</summary>
    public static object DateDiff(string unit, object a, object b)
    {
        if (D(a) is not DateTime x || D(b) is not DateTime y) return null;
        static DateTime Trunc(DateTime d, long ticks) => new(d.Ticks - d.Ticks % ticks);
        // Returns a 64-bit count with no overflow check, whereas SQL Server's DATEDIFF returns int
        // and raises an overflow error when the count does not fit, for example seconds across
        // about 68 years.
        return Unit(unit) switch
        {
            "year" => (long)(y.Year - x.Year),
            "quarter" => (long)(y.Year * 4 + (y.Month - 1) / 3 - x.Year * 4 - (x.Month - 1) / 3),
            "month" => (long)(y.Year * 12 + y.Month - x.Year * 12 - x.Month),
            "day" or "dayofyear" or "weekday" => (long)(y.Date - x.Date).TotalDays,
            "week" => (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7),
            "hour" => (long)(Trunc(y, TimeSpan.TicksPerHour) - Trunc(x, TimeSpan.TicksPerHour)).TotalHours,
            "minute" => (long)(Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute)).TotalMinutes,
            "second" => (long)(Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond)).TotalSeconds,
            _ => (long)(y - x).TotalMilliseconds
        };
    }

    public static object DateAdd(string unit, object n, object d)
    {
        if (Nul(n) || D(d) is not DateTime x) return null;
        double v = Convert.ToDouble(n, Inv);
        int i = (int)v;
        DateTime r = Unit(unit) switch
        {
            "year" => x.AddYears(i),
            "quarter" => x.AddMonths(3 * i),
            "month" => x.AddMonths(i),
            "week" => x.AddDays(7 * i),
            "hour" => x.AddHours(i),
            "minute" => x.AddMinutes(i),
            "second" => x.AddSeconds(i),
            "millisecond" => x.AddMilliseconds(i),
            _ => x.AddDays(i)
        };
        // The result is text with whole seconds only, so milliseconds in the input or added by the
        // 'millisecond' unit are dropped, whereas SQL Server's DATEADD returns a datetime that
        // keeps them.
        return TSql.DateText(r);
    }

    public static object DatePart(string unit, object d)
    {
        if (D(d) is not DateTime x) return null;
        return Unit(unit) switch
        {
            "year" => (long)x.Year,
            "quarter" => (long)((x.Month - 1) / 3 + 1),
            "month" => (long)x.Month,
            "dayofyear" => (long)x.DayOfYear,
            "week" => (long)Inv.Calendar.GetWeekOfYear(x, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
            "weekday" => (long)x.DayOfWeek + 1,
            "hour" => (long)x.Hour,
            "minute" => (long)x.Minute,
            "second" => (long)x.Second,
            "millisecond" => (long)x.Millisecond,
            _ => (long)x.Day
        };
    }

    /// <summary>CONVERT(type, v [, style]) / CAST(v AS type); type may carry a length: nvarchar(10).</summary>
    public static object Cast(object v, string type, object style)
    {
        if (Nul(v)) return null;
        type = (type ?? "").ToLowerInvariant();
        if (type.Contains("char") || type.Contains("text"))
        {
            string s = Values.Text(v);
            if (!Nul(style) && D(v) is DateTime d)
                s = d.ToString(Convert.ToInt32(style, Inv) switch
                {
                    23 or 126 => "yyyy-MM-dd", 111 => "yyyy/MM/dd", 112 => "yyyyMMdd", 108 or 8 or 24 => "HH:mm:ss",
                    101 => "MM/dd/yyyy", 102 => "yyyy.MM.dd", 103 => "dd/MM/yyyy", _ => "yyyy-MM-dd HH:mm:ss"
                }, Inv);
            var m = System.Text.RegularExpressions.Regex.Match(type, @"\((\d+)\)");
            // A type without a length keeps the whole text here, whereas SQL Server's CAST and
            // CONVERT give char and varchar types a default length of 30.
            return m.Success && int.Parse(m.Groups[1].Value, Inv) < s.Length ? s[..int.Parse(m.Groups[1].Value, Inv)] : s;
        }
        if (type.Contains("date")) return D(v) is DateTime d ? TSql.DateText(type == "date" ? d.Date : d) : throw new SqliteException("Conversion failed when converting date and/or time from character string.", 1);
        if (type.Contains("int") || type == "bit")
        {
            var r = Values.ForColumn(ColKind.BigInt, v) ?? throw new SqliteException($"Conversion failed when converting the value '{v}' to data type {type}.", 1);
            return type == "bit" ? ((long)r != 0 ? 1L : 0L) : r;
        }
        if (type is "float" or "real" or "decimal" or "numeric" or "money" or "smallmoney")
            return Values.ForColumn(ColKind.Float, v) ?? throw new SqliteException($"Error converting data type to {type}.", 1);
        return v;
    }
}
