using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;

// Test host: a copy of the web root (Car at /, profile at /profile), a fresh "car" database built
// from app_data/car.sql on the SQL Server stand-in, and HttpContexts for pages called directly.
public static class TestHost
{
    public static readonly string Repo = FindRepo();
    public static readonly string WebRoot = Path.Combine(Path.GetTempPath(), "cartest-web-" + System.Diagnostics.Process.GetCurrentProcess().Id);
    public static StringWriter Output;
    static bool ready;

    static string FindRepo()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }

    public static void Init()
    {
        lock (typeof(TestHost))
        {
            if (ready) return;
            CopyDir(Path.Combine(Repo, "001_Car/src"), WebRoot);
            CopyDir(Path.Combine(Repo, "003_profileprofile/src"), Path.Combine(WebRoot, "profile"));
            AppDomain.CurrentDomain.SetData(".appPath", WebRoot + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".hostingVirtualPath", "/");
            AppDomain.CurrentDomain.SetData(".hostingInstallDir", "/usr/lib/mono/4.5");
            // as the web server marks its application domain: web.config files are read and pages build from their markup
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            ResetDatabase();
            clientConfig = ConfigSystem.GetValue(null);
            foreach (string name in new[] { "cache", "internalCache" })
            {
                // the runtime cache (Helper.GetCache) that Mono creates only for a hosted application
                System.Reflection.FieldInfo f = typeof(HttpRuntime).GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
                if (f.GetValue(null) == null) f.SetValue(null, new System.Web.Caching.Cache());
            }
            ConfigSystem.SetValue(null, clientConfig);
            ready = true;
        }
    }

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        foreach (string d in Directory.GetDirectories(from))
        {
            string name = Path.GetFileName(d);
            if (name != "bin" && name != "obj") CopyDir(d, Path.Combine(to, name));
        }
    }

    // the test database's connection string (made on first use)
    public static string Con { get { Init(); return ConStr; } }

    static string ConStr { get { return ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString; } }

    public static string MasterCon
    {
        get { return new SqlConnectionStringBuilder(ConStr) { InitialCatalog = "master" }.ConnectionString; }
    }

    // drops and recreates car from car.sql (split on GO lines as the installer does)
    public static void ResetDatabase()
    {
        SqlConnection.ClearAllPools();
        Helpdesk.Install._Default.DeleteDatabase(MasterCon, "car");
        Helpdesk.Install._Default.CreateDatabase(MasterCon, "car");
        StringBuilder batch = new StringBuilder();
        foreach (string line in File.ReadAllLines(Path.Combine(Repo, "001_Car/src/app_data/car.sql")))
        {
            if (line.Trim().ToUpper() == "GO") { Exec(ConStr, batch.ToString()); batch.Clear(); }
            else batch.AppendLine(line);
        }
        if (batch.ToString().Trim() != "") Exec(ConStr, batch.ToString());
    }

    public static void Exec(string con, string sql)
    {
        using (SqlConnection conn = new SqlConnection(con))
        {
            conn.Open();
            new SqlCommand(sql, conn).ExecuteNonQuery();
        }
    }

    // a request for a page of the web root ("Car/Car/New.aspx"), signed in as uid (0: anonymous)
    // Mono's System.Web, once a context exists, answers ConfigurationManager from web.config lookups that
    // find nothing here; the client configuration (tests.dll.config) is put back after each new context
    static readonly System.Reflection.FieldInfo ConfigSystem = typeof(ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
    static object clientConfig;

    // (body: a POST of that content type)
    public static HttpContext Context(string page, string query = "", int uid = 1, string contentType = null, byte[] body = null)
    {
        Init();
        Output = new StringWriter();
        HttpContext ctx = new HttpContext(new WorkerRequest(page, query, Output, contentType, body));
        HttpContext.Current = ctx;
        ConfigSystem.SetValue(null, clientConfig);
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN");
        ctx.User = uid > 0
            ? new GenericPrincipal(new GenericIdentity(uid.ToString(), "Forms"), new string[0])
            : new GenericPrincipal(new GenericIdentity(""), new string[0]);
        SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
            new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        return ctx;
    }

    class WorkerRequest : SimpleWorkerRequest
    {
        readonly string path, contentType;
        readonly byte[] body;
        public WorkerRequest(string page, string query, TextWriter output, string contentType, byte[] body) : base(page, query, output)
        {
            path = "/" + page;
            this.contentType = contentType;
            this.body = body;
        }
        public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }
        public override string GetKnownRequestHeader(int index)
        {
            if (body != null && index == HeaderContentType) return contentType;
            if (body != null && index == HeaderContentLength) return body.Length.ToString();
            return base.GetKnownRequestHeader(index);
        }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override string GetFilePath() { return path; }
        public override string GetUriPath() { return path; }
        public override string GetPathInfo() { return ""; }
        public override string GetFilePathTranslated() { return Path.Combine(WebRoot, path.TrimStart('/')); }
    }

    // the page built from its markup as the site builds it, run through its own request processing
    // (form: the posted fields, e.g. "__VIEWSTATE=..&Button1=.."); returns what it wrote
    public static string Process(string page, string query, int uid = 1, string form = null)
    {
        HttpContext ctx = Context(page, query, uid, "application/x-www-form-urlencoded", form == null ? null : Encoding.UTF8.GetBytes(form));
        PageParser.GetCompiledPageInstance("/" + page, Path.Combine(WebRoot, page), ctx).ProcessRequest(ctx);
        return Written(ctx);
    }

    // what the page wrote so far (Helper.Result scripts, Response.Write)
    public static string Written() { return Written(HttpContext.Current); }

    public static string Written(HttpContext ctx)
    {
        ctx.Response.Flush();
        return Output.ToString();
    }

    // calls a page's (or master's) protected method such as Page_Load or a click handler
    public static void Call(object page, string method, params object[] args)
    {
        if (args.Length == 0) args = new object[] { page, EventArgs.Empty };
        try
        {
            page.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                Array.ConvertAll(args, a => a == null ? typeof(object) : a.GetType()), null)
                .Invoke(page, args);
        }
        catch (System.Reflection.TargetInvocationException e) when (e.InnerException is System.Threading.ThreadAbortException) { Thread_ResetAbort(); }
    }

    static void Thread_ResetAbort() { System.Threading.Thread.ResetAbort(); }

    // gives a page the current request as ProcessRequest would (postBack: IsPostBack is true)
    public static T Attach<T>(T page, bool postBack = false) where T : Page
    {
        HttpContext ctx = HttpContext.Current;
        foreach (System.Reflection.FieldInfo f in typeof(Page).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
        {
            if (f.FieldType == typeof(HttpContext)) f.SetValue(page, ctx);
            else if (f.FieldType == typeof(HttpRequest)) f.SetValue(page, ctx.Request);
            else if (f.FieldType == typeof(HttpResponse)) f.SetValue(page, ctx.Response);
            else if (f.FieldType == typeof(HttpSessionState)) f.SetValue(page, ctx.Session);
            else if (f.Name == "isPostBack") f.SetValue(page, postBack);
        }
        return page;
    }

    // sets a field the markup declares (protected control fields) on a page
    public static T Set<T>(object page, string field, T control) where T : Control
    {
        Type t = page.GetType();
        System.Reflection.FieldInfo f = null;
        while (t != null && (f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) == null) t = t.BaseType;
        control.ID = field;
        f.SetValue(page, control);
        return control;
    }

    public static string U() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

    // a new user with a unique user name ({0} in displayname/email stands for it), in role unless empty
    public static int User(string role, string displayname = "{0}", string department = "", string tel = "", string email = "", string password = "")
    {
        string name = "u" + U();
        using (SqlConnection conn = new SqlConnection(Con))
        {
            conn.Open();
            SqlCommand cmd = new SqlCommand("insert into users_users (username, displayname, department, tel, email, password) values (@u, @d, @dept, @tel, @email, @pwd); select SCOPE_IDENTITY()", conn);
            cmd.Parameters.AddWithValue("@u", name);
            cmd.Parameters.AddWithValue("@d", string.Format(displayname, name));
            cmd.Parameters.AddWithValue("@dept", department);
            cmd.Parameters.AddWithValue("@tel", tel);
            cmd.Parameters.AddWithValue("@email", string.Format(email, name));
            cmd.Parameters.AddWithValue("@pwd", Helper.Encrypt(password));
            int uid = Convert.ToInt32(cmd.ExecuteScalar());
            if (role != "") Exec(Con, "insert into users_usersinroles (uid, rolename) values (" + uid + ", N'" + role.Replace("'", "''") + "')");
            return uid;
        }
    }

    public static object Scalar(string sql)
    {
        using (SqlConnection conn = new SqlConnection(Con))
        {
            conn.Open();
            return new SqlCommand(sql, conn).ExecuteScalar();
        }
    }
}
