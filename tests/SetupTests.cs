/*
 * Checks the Setup installer: its check forms are created and their button handlers called, with
 * results read from private labels, while the install steps on Setup.Common are reached by
 * reflection and run against the SQL Server behind TestHost's master connection. One test builds a
 * database, runs the car script, creates a login, writes web.config and sets file modes in a fresh
 * folder, checking each step before the next. The IIS test points MWA_CONFIG at a new temp file
 * and then reads back through new ServerManager instances.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Web.Administration;
using Setup;
using Setup.Code;
using Xunit;

// C1-C4: Setup's checks (forms under Xvfb) and its install steps against the stand-ins
public class SetupTests
{
    /// <summary>
    /// Setup.Common is looked up by name in the assembly that holds CheckNet.
    /// </summary>
    static readonly Type Common = typeof(CheckNet).Assembly.GetType("Setup.Common");

    static object Run(string method, params object[] args)
    {
        // Invokes a public static method by name; exceptions it throws arrive wrapped in
        // TargetInvocationException.
        return Common.GetMethod(method, BindingFlags.Static | BindingFlags.Public).Invoke(null, args);
    }

    static string Text(Form form, string label)
    {
        return ((Label)form.GetType().GetField(label, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text;
    }

    [Fact]
    public void CheckIisShowsProbedPathAndFailsWithoutIis()
    {
        using (var form = new CheckIIS())
        {
            TestHost.Call(form, "btn_beginChk_Click");
            // The label shows the path that was probed; with no IIS on the machine the result is
            // 失败.
            Assert.EndsWith(@"\inetsrv\inetmgr.exe", Text(form, "lbl_path"));
            Assert.Equal("失败", Text(form, "lbl_result"));
        }
    }

    [Fact]
    public void CheckNetReadsReleaseFromRegistry()
    {
        const string ndp = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\";
        using (var form = new CheckNet())
        {
            // The key is removed first so the first click finds no NDP entry.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(ndp, false);
            TestHost.Call(form, "button1_Click");
            Assert.Equal("检测失败", Text(form, "lbl_result"));
            try
            {
                using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(ndp + @"v4\Full"))
                {
                    // With this Release value the label is expected to name 4.6.2; with the lower
                    // one it starts with "No,".
                    key.SetValue("Release", 394802);
                    TestHost.Call(form, "button1_Click");
                    Assert.Equal("OK,Net版本4.6.2", Text(form, "lbl_result"));
                    key.SetValue("Release", 378000);
                    TestHost.Call(form, "button1_Click");
                    Assert.StartsWith("No,", Text(form, "lbl_result"));
                }
            }
            finally
            {
                // Removing the key in finally keeps it from other tests even when an assertion
                // fails.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(ndp, false);
            }
        }
    }

    static string Modes(params string[] paths)
    {
        // stat prints one mode string per path; the lines are joined with spaces, e.g. "drwxrwxr-x
        // -rw-rw-r--" for a folder and a file.
        var stat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("stat", "-c %A \"" + string.Join("\" \"", paths) + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
        return stat.StandardOutput.ReadToEnd().Trim().Replace("\n", " ");
    }

    [Fact]
    public void InstallStepsBuildDatabaseAndLogin()
    {
        TestHost.Init();
        string master = TestHost.MasterCon;
        Assert.True((bool)Run("CheckDb", master));
        // Any database left from an earlier run is dropped first; the result is not checked.
        Run("DeleteDatabase", master, "carsetup");
        Assert.True((bool)Run("CreateDatabase", master, "carsetup"));
        string dir = Path.Combine(TestHost.WebRoot, "..", "cartest-setup-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "app_data"));
        File.Copy(Path.Combine(TestHost.Repo, "001_Car/src/app_data/car.sql"), Path.Combine(dir, "app_data/car.sql"));
        File.Copy(Path.Combine(TestHost.Repo, "001_Car/src/web.config"), Path.Combine(dir, "web.config"));
        string dbSa = new SqlConnectionStringBuilder(master) { InitialCatalog = "carsetup" }.ConnectionString;
        Assert.True((bool)Run("RunSql", Path.Combine(dir, "app_data/car.sql"), dbSa));
        // The second batch after GO names a missing table, so RunSql must report false.
        File.WriteAllText(Path.Combine(dir, "bad.sql"), "create table t1 (id int)\nGO\nselect * from no_such_table");
        Assert.False((bool)Run("RunSql", Path.Combine(dir, "bad.sql"), dbSa));

        // The login must work against the new database: it reads the admin row the car script
        // inserts, and a wrong password must fail.
        BaseCheck.SetDbUserNameAndPwd(master, "carsetup", "setupuser", "Setup_123");
        string site = new SqlConnectionStringBuilder(dbSa) { UserID = "setupuser", Password = "Setup_123" }.ConnectionString;
        using (var conn = new SqlConnection(site))
        {
            conn.Open();
            Assert.Equal("admin", new SqlCommand("select username from users_users where uid=1", conn).ExecuteScalar());
        }
        Assert.Throws<SqlException>(() => new SqlConnection(new SqlConnectionStringBuilder(site) { Password = "wrong" }.ConnectionString).Open());

        // The written web.config must carry the new login's user id.
        Assert.True((bool)Run("WriteWebConfig", Path.Combine(dir, "web.config"), site));
        Assert.Contains("User ID=setupuser", File.ReadAllText(Path.Combine(dir, "web.config")));

        Assert.True((bool)Run("SetPathRights", dir));
        // Expected modes: group-writable folder and file, world-readable.
        Assert.Equal("drwxrwxr-x -rw-rw-r--", Modes(dir, Path.Combine(dir, "app_data/car.sql")));
    }

    [Fact]
    public void IisStepsPersistAcrossServerManagers()
    {
        string config = Path.Combine(Path.GetTempPath(), "mwa-" + Guid.NewGuid().ToString("N") + ".xml");
        Environment.SetEnvironmentVariable("MWA_CONFIG", config);
        Win2008.EnableNet4();
        Win2008.CreateAppPool("car");
        Assert.True(Win2008.CreateVdir("car", "/srv/car"));
        // A second create of the same vdir returns false.
        Assert.False(Win2008.CreateVdir("car", "/srv/car"));
        Win2008.AssignVDirToAppPool("car", "car");

        // A new ServerManager reads only what the earlier calls saved, so this checks persistence.
        var manager = new ServerManager();
        Assert.Equal("car", manager.Sites["Default Web Site"].Applications["/car"].ApplicationPoolName);
        Assert.NotNull(manager.ApplicationPools["car"]);
        foreach (ConfigurationElement e in manager.GetApplicationHostConfiguration().GetSection("system.webServer/security/isapiCgiRestriction").GetCollection())
        {
            // EnableNet4 must leave the ASP.NET v4.0.30319 ISAPI/CGI restriction allowed.
            if (e["description"].ToString() == "ASP.NET v4.0.30319") Assert.Equal("true", e["allowed"].ToString().ToLower());
        }
        Assert.True(Win2008.DeleteVdir("car"));
        Assert.Null(new ServerManager().Sites["Default Web Site"].Applications["/car"]);
    }
}
