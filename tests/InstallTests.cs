using System.IO;
using System.Web.UI.WebControls;
using Xunit;

// A37: the installer page creates the database from app_data/car.sql, writes web.config and lock.txt
public class InstallTests
{
    static Helpdesk.Install._Default Page(string svr, string db, string uid, string pwd)
    {
        TestHost.Context("Helpdesk/Install/default.aspx");
        var page = TestHost.Attach(new Helpdesk.Install._Default(), true);
        TestHost.Set(page, "svr", new TextBox { Text = svr });
        TestHost.Set(page, "db", new TextBox { Text = db });
        TestHost.Set(page, "uid", new TextBox { Text = uid });
        TestHost.Set(page, "pwd", new TextBox { Text = pwd });
        return page;
    }

    static string Lock { get { return Path.Combine(TestHost.WebRoot, "Helpdesk/Install/lock.txt"); } }

    [Fact]
    public void InstallCreatesDatabaseWritesConfigAndLocks()
    {
        TestHost.Init();
        File.Delete(Lock);
        var page = Page("127.0.0.1", "carinstall", "sa", "Sa123456");
        TestHost.Call(page, "Button1_Click");
        try
        {
            Assert.True(File.Exists(Lock));
            string config = File.ReadAllText(Path.Combine(TestHost.WebRoot, "web.config"));
            Assert.Contains("Initial Catalog=carinstall", config);
            string con = new System.Data.SqlClient.SqlConnectionStringBuilder(TestHost.Con) { InitialCatalog = "carinstall" }.ConnectionString;
            using (var conn = new System.Data.SqlClient.SqlConnection(con))
            {
                conn.Open();
                Assert.Equal("admin", new System.Data.SqlClient.SqlCommand("select username from users_users where uid=1", conn).ExecuteScalar());
            }

            // a second install is refused while lock.txt stands
            page = Page("127.0.0.1", "carinstall", "sa", "Sa123456");
            TestHost.Call(page, "Button1_Click");
            Assert.Contains("lock.txt", TestHost.Written());
        }
        finally
        {
            File.Delete(Lock);
        }
    }

    [Fact] // master cannot be dropped nor made anew: nothing is run into it, and the site is not locked
    public void DatabaseThatCannotBeCreatedIsRefused()
    {
        TestHost.Init();
        File.Delete(Lock);
        TestHost.Call(Page("127.0.0.1", "master", "sa", "Sa123456"), "Button1_Click");
        Assert.False(File.Exists(Lock));
        Assert.DoesNotContain("Initial Catalog=master", File.ReadAllText(Path.Combine(TestHost.WebRoot, "web.config")));
    }

    [Fact]
    public void EmptyFieldsAreRefused()
    {
        var page = Page("127.0.0.1", "carinstall2", "sa", "");
        TestHost.Call(page, "Button1_Click");
        Assert.Contains("参数无法为空", TestHost.Written());
        Assert.False(File.Exists(Lock));
    }
}
