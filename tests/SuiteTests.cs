/*
 * Covers suite pages shared with other modules by building a TestHost context with a user id (0
 * for no one), attaching a page or master instance, setting the controls it reads and calling its
 * handler by name. Results are read from the written response, the redirect location, the forms
 * cookie, the session or the database. The AD tests change an appSetting on disk and reset
 * ConfigurationManager so the change is read within the run. The role tests run
 * Users_SetRight.aspx through the full pipeline twice, carrying its hidden fields into the post.
 * The password-reset tests keep one context across several page instances, so the code stored in
 * the session carries from page to page.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

// Suite pages shared with the other modules: AD sign-in (A1), SMS settings (A38), denied page (A39), vote admin
// layout (A40), default admin operator (A41), user admin (A42), mobile layout (A43), password reset by SMS (A44).
public class SuiteTests
{
    /// <summary>
    /// Shared source for random department names and phone numbers.
    /// </summary>
    static readonly Random Rnd = new Random();

    static int NewUser(string displayname, string tel = "")
    {
        // Returns the new user's uid.
        return TestHost.User("", displayname, "", tel);
    }

    static string Roles(int uid)
    {
        // Roles come back as one string, each followed by ";", e.g. "drivers;manager;".
        return UsersHelper.GetUserRolesString(uid);
    }

    // appSettings are read from tests.dll.config; the AD tests switch isusead on for their run only
    static void Setting(string key, string value)
    {
        // Opens the test assembly's own config file; a key not present there makes Settings[key]
        // null and the assignment throws.
        Configuration config = ConfigurationManager.OpenMappedExeConfiguration(
            new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None);
        config.AppSettings.Settings[key].Value = value;
        config.Save();
        // The saved file is not seen while ConfigurationManager keeps its cached sections, so its
        // static configuration system is replaced by a new instance, which reads the file again on
        // next use.
        var system = typeof(ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        system.SetValue(null, Activator.CreateInstance(system.FieldType.Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
    }

    static HttpContext SignIn(string user, string pwd, out string written)
    {
        // Context with uid 0: no one is signed in.
        HttpContext ctx = TestHost.Context("Car/Car/login.aspx", "", 0);
        var page = TestHost.Attach(new Car.Car.Login(), true);
        TestHost.Set(page, "txt_username", new TextBox { Text = user });
        TestHost.Set(page, "txt_pwd", new TextBox { Text = pwd });
        Setting("isusead", "1");
        // isusead is 1 only during the click, and finally restores 0 even if the handler throws.
        try { TestHost.Call(page, "Button1_Click"); }
        finally { Setting("isusead", "0"); }
        written = TestHost.Written(ctx);
        return ctx;
    }

    [Fact] // A1, AD branch: the directory (slapd stand-in) accepts zhangsan, a local user is made and signed in
    public void AdSignIn_BindsAndSignsInLocalUser()
    {
        string written;
        HttpContext ctx = SignIn("zhangsan", "Zs123456", out written);
        // A local user row must exist after the directory bind.
        object uid = TestHost.Scalar("select uid from users_users where username='zhangsan'");
        Assert.NotNull(uid);
        Assert.NotNull(ctx.Response.RedirectLocation);
        Assert.Contains(System.Web.Security.FormsAuthentication.FormsCookieName, ctx.Response.Cookies.AllKeys);
    }

    [Fact]
    public void AdSignIn_WrongOrEmptyPasswordRefused()
    {
        // Both a wrong and an empty password must be refused with no redirect.
        foreach (string pwd in new[] { "wrong", "" })
        {
            string written;
            HttpContext ctx = SignIn("zhangsan", pwd, out written);
            Assert.Contains("登录失败", written);
            Assert.Null(ctx.Response.RedirectLocation);
        }
    }

    [Fact] // A38
    public void ConfigMsg_SavesSettingsAndSendsTestMessage()
    {
        HttpContext ctx = TestHost.Context("Helpdesk/Admin/Config_Msg.aspx");
        var page = TestHost.Attach(new Helpdesk.Admin.Config_Msg());
        var cb = TestHost.Set(page, "cb_issendmsg", new CheckBox());
        var user = TestHost.Set(page, "txt_username", new TextBox());
        var pwd = TestHost.Set(page, "txt_pwd", new TextBox());
        var url = TestHost.Set(page, "txt_url", new TextBox());
        TestHost.Set(page, "txt_testemail", new TextBox { Text = "13900000038" });
        // Page_Load fills the fields from the stored settings.
        TestHost.Call(page, "Page_Load");
        Assert.True(cb.Checked);
        Assert.Equal("http://127.0.0.1:8025/sms", url.Text);
        user.Text = "acct38";
        // Sending the test message also saves the settings, so the changed user name must appear
        // in web.config.
        TestHost.Call(page, "test_Click");
        Assert.Contains("系统已经发送短信", TestHost.Written(ctx));
        Assert.Contains("value=\"acct38\"", File.ReadAllText(Path.Combine(TestHost.WebRoot, "web.config")));
    }

    [Fact] // A39: AdmBase (Dotnet/Admin, Helpdesk/Admin) and Vote/Admin/Admin.Master send non-admins to ../deny.aspx
    public void DenyPage_StandsWhereAdminPagesSendNonAdmins()
    {
        foreach (string dir in new[] { "Dotnet", "Helpdesk", "Vote" })
        {
            // The deny page in each of the three folders uses the same class.
            Assert.Contains("Inherits=\"Vote.deny\"", File.ReadAllText(Path.Combine(TestHost.Repo, "001_Car/src", dir, "deny.aspx")));
        }
        // A user with no roles opens the deny page and must not be redirected again.
        HttpContext ctx = TestHost.Context("Vote/deny.aspx", "", NewUser("无权用户"));
        TestHost.Call(TestHost.Attach(new Vote.deny()), "Page_Load");
        Assert.Null(ctx.Response.RedirectLocation);
    }

    [Fact] // A40
    public void VoteAdminMaster_ShowsPageTitle()
    {
        TestHost.Context("Vote/Admin/default.aspx");
        var page = TestHost.Attach(new Page());
        // Master Page_Load copies the page title into the label.
        page.Title = "投票列表";
        var master = new Vote.Admin.Admin();
        master.Page = page;
        var lbl = TestHost.Set(master, "lbl_current_page_name", new Label());
        TestHost.Call(master, "Page_Load");
        Assert.Equal("投票列表", lbl.Text);
    }

    [Fact] // A41
    public void DefaultAdminOperator_ShowsAndSavesName()
    {
        string file = Path.Combine(TestHost.WebRoot, "app_data/default_admin_operator.txt");
        string before = File.ReadAllText(file);
        try
        {
            TestHost.Context("Dotnet/Admin/Default_AdminOperator.aspx");
            var page = TestHost.Attach(new Dotnet.Admin.Default_AdminOperator());
            var txt = TestHost.Set(page, "txt_default_admin_operatename", new TextBox());
            TestHost.Call(page, "Page_Load");
            // Page_Load shows the file's text as it stands.
            Assert.Equal(before, txt.Text);
            txt.Text = "王五";
            TestHost.Call(page, "txt_save_Click");
            Assert.Equal("王五", File.ReadAllText(file));
        }
        finally { File.WriteAllText(file, before); }
    }

    [Fact] // A42 move users; non-numeric ids in uids are dropped
    public void MoveDept_MovesListedUsers_DropsNonNumericIds()
    {
        int a = NewUser("甲"), b = NewUser("乙");
        // A random department name, so the count below sees only users moved here.
        string dept = "部门" + Rnd.Next(100000);
        // uids holds the two numeric ids around a value that is not a number.
        HttpContext ctx = TestHost.Context("Dotnet/Admin/User_MoveDept.aspx", "uids=" + a + ",x;delete from users_users," + b);
        var page = TestHost.Attach(new Dotnet.Admin.User_MoveDept(), true);
        var ddl = TestHost.Set(page, "ddl_dept", new DropDownList());
        ddl.Items.Add(dept);
        TestHost.Call(page, "update_Click");
        Assert.Contains("操作成功", TestHost.Written(ctx));
        // Both numeric ids are moved; the other value is dropped.
        Assert.Equal(2, Convert.ToInt32(TestHost.Scalar("select count(*) from users_users where department=N'" + dept + "'")));
    }

    // Users_SetRight.aspx built from its markup, opened, then posted back with its hidden fields (view state),
    // the right-hand list as the page's script leaves it, and the button; returns the page as first shown
    static string SetRight(string query, string button, params string[] rightRoles)
    {
        // First request renders the page; the regex keeps each hidden field whose name starts with
        // "__" and whose id equals its name, HTML-decoded then URL-encoded, as the post of view
        // state.
        string shown = TestHost.Process("Dotnet/Admin/Users_SetRight.aspx", query);
        string form = "";
        foreach (Match m in Regex.Matches(shown, "name=\"(__\\w+)\" id=\"\\1\" value=\"([^\"]*)\""))
            form += m.Groups[1].Value + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(m.Groups[2].Value)) + "&";
        // ctlRoles carries the right-hand list as ";"-joined role names; button=x names the
        // clicked button.
        TestHost.Process("Dotnet/Admin/Users_SetRight.aspx", query, 1, form + "ctlRoles=" + HttpUtility.UrlEncode(string.Join(";", rightRoles)) + "&" + button + "=x");
        return shown;
    }

    [Fact] // A42 roles of one user (?id=): shown in the right-hand list, then replaced by it
    public void SetRight_OneUser_ShowsAndSetsRoles()
    {
        int u = NewUser("丙");
        TestHost.Exec(TestHost.Con, "insert into users_usersinroles(uid,rolename) values(" + u + ",'audit')");
        string shown = SetRight("id=" + u, "Button1", "drivers", "manager");
        // Each list's markup runs from its id to its closing select tag.
        string left = Regex.Match(shown, "ctlRoles_leftlstbox.*?</select>").Value, right = Regex.Match(shown, "ctlRoles_rightlstbox.*?</select>").Value;
        Assert.Contains("<option value=\"audit\">", right);
        Assert.DoesNotContain("<option value=\"audit\">", left);
        Assert.Contains("<option value=\"drivers\">", left);
        // Button1 replaces the user's roles with the right-hand list, so audit is gone.
        Assert.Equal("drivers;manager;", Roles(u));
    }

    [Fact] // A42 roles of many users (?uids=): 更新角色 keeps the old roles, 重置角色 replaces them; junk ids dropped
    public void SetRight_ManyUsers_AddKeepsOldRoles_ResetReplaces()
    {
        int a = NewUser("丁"), b = NewUser("戊");
        TestHost.Exec(TestHost.Con, "insert into users_usersinroles(uid,rolename) values(" + a + ",'audit')");
        // uids mixes the two user ids with values that are not numbers; both must be dropped.
        string q = "uids=" + a + ",abc," + b + ",1 or 1=1";

        SetRight(q, "Button1", "drivers");
        // Repeating the add leaves each role listed once.
        SetRight(q, "Button1", "drivers"); // no duplicate
        Assert.Equal("audit;drivers;", Roles(a));
        Assert.Equal("drivers;", Roles(b));

        SetRight(q, "reset", "manager");
        Assert.Equal("manager;", Roles(a));
        Assert.Equal("manager;", Roles(b));
        // Only the listed users change; uid 1 keeps its role.
        Assert.Equal("administrators;", Roles(1));
    }

    [Fact] // A42 pinyin initials
    public void Xfpinyin_RebuildsInitials()
    {
        int u = NewUser("张三");
        HttpContext ctx = TestHost.Context("Dotnet/Admin/Users_Xfpinyin.aspx");
        TestHost.Call(TestHost.Attach(new Dotnet.Admin.Users_Xfpinyin(), true), "btn_fix_pin_Click");
        Assert.Contains("操作成功", TestHost.Written(ctx));
        // Initials expected for 张三 are "zs", compared in lowercase.
        Assert.Equal("zs", Convert.ToString(TestHost.Scalar("select pinyin from users_users where uid=" + u)).ToLower());
    }

    [Fact] // A43
    public void MobileMaster_SendsAnonymousToLogin()
    {
        foreach (int uid in new[] { 0, 1 })
        {
            HttpContext ctx = TestHost.Context("Appform/m/default.aspx", "", uid);
            var master = new Appform.m.m();
            master.Page = TestHost.Attach(new Page());
            TestHost.Call(master, "Page_Load");
            // Only the anonymous request (uid 0) is sent to the mobile login page.
            Assert.Equal(uid == 0, ctx.Response.RedirectLocation.EndsWith("/Appform/m/login.aspx"));
        }
    }

    static string Tel()
    {
        // Always 11 digits: "13" followed by a nine-digit number between 100000000 and 999999998.
        return "13" + Rnd.Next(100000000, 999999999);
    }

    static Worklog.getpassword GetPassword(string mobile, string code, string handler)
    {
        // Attached as a postback in the current context, so successive calls share its session.
        var page = TestHost.Attach(new Worklog.getpassword(), true);
        TestHost.Set(page, "txt_mobile", new TextBox { Text = mobile });
        TestHost.Set(page, "txt_code", new TextBox { Text = code });
        TestHost.Call(page, handler);
        return page;
    }

    [Fact] // A44: code sent by SMS, code checked, new password set
    public void PasswordReset_CodeBySmsThenNewPassword()
    {
        string tel = Tel();
        int u = NewUser("己", tel);
        HttpContext ctx = TestHost.Context("Worklog/getpassword.aspx", "", 0);
        GetPassword(tel, "", "txt_getcode_Click");
        // The sent code is kept in the session and must be six characters.
        string code = (string)ctx.Session["code"];
        Assert.Equal(6, code.Length);
        GetPassword(tel, code, "btn_getpassword_Click");
        Assert.Equal("chagepwd.aspx", Path.GetFileName(ctx.Response.RedirectLocation));

        var change = TestHost.Attach(new Worklog.chagepwd(), true);
        TestHost.Set(change, "pwd", new TextBox { Text = "New#44" });
        TestHost.Call(change, "btn_submit_Click");
        // Login returns the uid when the new password works, and the code must be cleared from the
        // session afterwards.
        Assert.Equal(u, UsersHelper.Login(UserName(u), "New#44"));
        Assert.Null(ctx.Session["code"]);
        Assert.Contains("修改成功", TestHost.Written(ctx));
    }

    static string UserName(int uid)
    {
        return Convert.ToString(TestHost.Scalar("select username from users_users where uid=" + uid));
    }

    [Fact]
    public void PasswordReset_WrongOrExpiredCodeRefused()
    {
        string tel = Tel();
        int u = NewUser("庚", tel);
        HttpContext ctx = TestHost.Context("Worklog/getpassword.aspx", "", 0);
        // A number no user holds gets 手机号不存在.
        GetPassword("13000000000", "", "txt_getcode_Click");
        Assert.Contains("手机号不存在", TestHost.Written(ctx));
        GetPassword(tel, "", "txt_getcode_Click");
        string code = (string)ctx.Session["code"];

        // the new-password page opened straight after the code was sent, the code not entered
        var change = TestHost.Attach(new Worklog.chagepwd(), true);
        TestHost.Set(change, "pwd", new TextBox { Text = "New#45" });
        TestHost.Call(change, "btn_submit_Click");
        Assert.Equal(0, UsersHelper.Login(UserName(u), "New#45"));
        // A wrong code is chosen so that it differs from the real one: 111111 when the real code
        // is 000000, otherwise 000000.
        GetPassword(tel, code == "000000" ? "111111" : "000000", "btn_getpassword_Click");
        Assert.Contains("验证码错误", TestHost.Written(ctx));
        GetPassword(tel, code, "btn_getpassword_Click"); // the code died with the wrong try
        // After the wrong try the real code is refused as expired and no redirect follows.
        Assert.Contains("验证码失效", TestHost.Written(ctx));
        Assert.Null(ctx.Response.RedirectLocation);

    }
}
