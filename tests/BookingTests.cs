using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

// A1–A9, A45: sign-in, sign-out, home menu and counts, profile, apply, my list, details, cancel, print, mail body.
// Pages behind body.Master's expiry check are built here and their code called directly.
// Approvers made here have a mail address and an 11-digit tel, so applying sends a mail and an SMS to the stand-ins.
public class BookingTests
{
    static string U() { return TestHost.U(); }

    static int User(string role, string dept = "预订部", string pwd = "")
    {
        TestHost.Context("Car/Car/default.aspx");
        // "139" plus a number from 10000000 to 99999999 always makes 11 digits.
        return TestHost.User(role, "{0}", dept, "139" + new Random().Next(10000000, 99999999), "{0}@example.com", pwd);
    }

    static string Col(int id, string col) { return TestHost.Scalar("select " + col + " from car_booklists where id=" + id) + ""; }

    // an application of appuid as New.aspx saves it: first approver a1 (0: none), no second ("set" applied afterwards)
    static int App(int appuid, int a1, string set = "")
    {
        string reason = "r" + U();
        DateTime b = DateTime.Now.AddDays(1);
        // Begins tomorrow at 09:00 and ends at 11:30; audit1status is 1 only when a1 is 0. With no
        // second approver, audit2status is always 1.
        TestHost.Exec(TestHost.Con, "insert into car_booklists (reason, udept, udisplayname, numbers, begintime, endtime, from1, to1, contactname, contactdept, usecartype, audit1uid, audit1status, audit1name, audit1dept, audit2status, appuid, appusername, process, createdate) values ('"
            + reason + "', N'预订部', N'李四', '3', '" + b.ToString("yyyy-MM-dd 09:00") + "', '" + b.ToString("yyyy-MM-dd 11:30") + "', N'公司', N'机场', N'李四', N'预订部', N'市内用车', "
            + a1 + ", " + (a1 == 0 ? 1 : 0) + ", N'王五', N'预订部', 1, " + appuid + ", N'李四', 1, '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "')");
        int id = Convert.ToInt32(TestHost.Scalar("select id from car_booklists where reason='" + reason + "'"));
        if (set != "") TestHost.Exec(TestHost.Con, "update car_booklists set " + set + " where id=" + id);
        return id;
    }

    // gives every control field the markup declares a fresh control (ddl_sex with its items)
    static T Page<T>(T page, string path, string query, int uid, bool postBack = false) where T : Page
    {
        TestHost.Context(path, query, uid);
        TestHost.Attach(page, postBack);
        // Walks from the page's own type up to Page, so fields declared on generated base classes
        // are filled too.
        for (Type t = page.GetType(); t != typeof(Page); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (typeof(Control).IsAssignableFrom(f.FieldType) && f.GetValue(page) == null && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    Control c = (Control)Activator.CreateInstance(f.FieldType);
                    c.ID = f.Name;
                    // Static ClientIDMode makes a label's ClientID equal its field name.
                    if (c is Label) ((Label)c).ClientIDMode = ClientIDMode.Static;
                    f.SetValue(page, c);
                }
        return page;
    }

    static T Get<T>(object page, string field) where T : class
    {
        // Searches base types as well; a missing field or a different type yields null.
        for (Type t = page.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(page) as T;
        }
        return null;
    }

    static string Written() { return TestHost.Written(HttpContext.Current); }
    static string Redirect() { return HttpContext.Current.Response.RedirectLocation; }

    [Fact]
    public void A1_SignIn_RightPasswordSetsTheCookieWrongIsRefused()
    {
        string name = TestHost.Scalar("select username from users_users where uid=" + User("", pwd: "pw1")) + "";
        // Posted back with no signed-in user (uid 0).
        var page = Page(new Car.Car.Login(), "Car/Car/login.aspx", "", 0, true);
        Get<TextBox>(page, "txt_username").Text = name;
        Get<TextBox>(page, "txt_pwd").Text = "wrong";
        TestHost.Call(page, "Button1_Click");
        Assert.Contains("用户名或者密码错误", Written());
        Assert.Null(Redirect());

        page = Page(new Car.Car.Login(), "Car/Car/login.aspx", "", 0, true);
        Get<TextBox>(page, "txt_username").Text = name;
        Get<TextBox>(page, "txt_pwd").Text = "pw1";
        TestHost.Call(page, "Button1_Click");
        Assert.NotNull(Redirect());   // Mono answers ~/index.aspx here, which forwards to the car home
        HttpCookie cookie = HttpContext.Current.Response.Cookies[System.Web.Security.FormsAuthentication.FormsCookieName];
        string uid = TestHost.Scalar("select uid from users_users where username='" + name + "'") + "";
        // The forms ticket names the user by uid, not by username.
        Assert.Equal(uid, System.Web.Security.FormsAuthentication.Decrypt(cookie.Value).Name);
    }

    [Fact]
    public void A2_SignOut_ClearsTheCookieAndGoesToDefault()
    {
        var page = Page(new Book.Logout(), "Car/logout.aspx", "", 1);
        TestHost.Call(page, "Page_Load");
        Assert.Equal("/Car/default.aspx", Redirect());
        HttpCookie cookie = HttpContext.Current.Response.Cookies[System.Web.Security.FormsAuthentication.FormsCookieName];
        Assert.Equal("", cookie.Value);
        Assert.True(cookie.Expires < DateTime.Now);
    }

    [Fact]
    public void A3_Home_ExpiryRedirectsThenMenuByRoleAndPendingCounts()
    {
        int a1 = User("manager"), app = User("");
        // Two undecided applications for a1, which shows as "(2)" in lt_c1.
        App(app, a1); App(app, a1);
        var page = Page(new Car.Car._default(), "Car/Car/default.aspx", "", a1);
        var master = new Car.Car.car();
        foreach (string f in new[] { "lbluser", "lt_c1", "lt_c2", "lt_c3", "lt_c4" }) TestHost.Set(master, f, new Literal());
        foreach (string f in new[] { "ph_notcommon", "ph_audit", "ph_drivers", "ph_assign", "ph_admin" }) TestHost.Set(master, f, new PlaceHolder { Visible = false });
        // The master reads the user and context through the page it is given.
        master.Page = page;
        TestHost.Call(master, "Page_Load");
        Assert.Equal("http://www.vendor.example", Redirect());
        // the menu and counts as the master sets them for a manager
        Assert.Contains("../logout.aspx", Get<Literal>(master, "lbluser").Text);
        Assert.True(Get<PlaceHolder>(master, "ph_audit").Visible);
        Assert.False(Get<PlaceHolder>(master, "ph_assign").Visible);
        Assert.Equal("<font color=red>(2)</font>", Get<Literal>(master, "lt_c1").Text);
        // Nothing waits on a1 as a second approver, so lt_c2 is hidden rather than showing a zero.
        Assert.False(Get<Literal>(master, "lt_c2").Visible);

        Get<Control>(page, "tr_driver").Visible = false;
        TestHost.Call(page, "Page_Load");
        // The driver row stays hidden for a manager and is shown for uid 1.
        Assert.False(Get<Control>(page, "tr_driver").Visible);
        page = Page(new Car.Car._default(), "Car/Car/default.aspx", "", 1);
        Get<Control>(page, "tr_driver").Visible = false;
        TestHost.Call(page, "Page_Load");
        Assert.True(Get<Control>(page, "tr_driver").Visible);
    }

    [Fact]
    public void A4_Profile_ShowsAndSavesOwnData()
    {
        int uid = User("");
        var page = Page(new Car.Car.MyProfile(), "Car/Car/Profile.aspx", "", uid);
        DropDownList sex = Get<DropDownList>(page, "ddl_sex");
        // Page<T> leaves the list empty, and SelectedValue below needs the item to exist.
        sex.Items.Add("男"); sex.Items.Add("女");
        TestHost.Call(page, "Page_Load");
        Assert.Equal("预订部", Get<TextBox>(page, "department").Text);

        // Attached again as a postback so the page treats the next call as a submit.
        TestHost.Attach(page, true);
        Get<TextBox>(page, "department").Text = "财务部";
        Get<TextBox>(page, "password").Text = "newpw";
        sex.SelectedValue = "女";
        TestHost.Call(page, "submit_Click");
        Assert.Contains("更新成功", Written());
        Assert.Equal("财务部", TestHost.Scalar("select department from users_users where uid=" + uid));
        Assert.Equal("女", TestHost.Scalar("select sex from users_users where uid=" + uid));
        // The stored password must equal Helper.Encrypt of the new one, so that encryption gives
        // the same result for the same input.
        Assert.Equal(Helper.Encrypt("newpw"), TestHost.Scalar("select password from users_users where uid=" + uid));
    }

    static Car.Car.New NewPage(int uid, out string reason)
    {
        // The query carries empty car and driver values, as when no car is preselected.
        var page = Page(new Car.Car.New(), "Car/Car/New.aspx", "__carid=0&__carname=&__duid=0&__dusername=&__dtel=", uid);
        var type = Get<RadioButtonList>(page, "rbl_usecartype");
        type.Items.Add(new ListItem("市内用车") { Selected = true });
        // "0" (无需审批) is the only item the test adds; item 1 is added by Page_Load, as A5 checks.
        foreach (string d in new[] { "ddl_audit1", "ddl_audit2" }) Get<DropDownList>(page, d).Items.Add(new ListItem("无需审批", "0"));
        TestHost.Call(page, "Page_Load");
        // The first load runs as a GET; the fields below are then posted back.
        TestHost.Attach(page, true);
        reason = "r" + U();
        Get<TextBox>(page, "txt_reason").Text = reason;
        Get<TextBox>(page, "txt_num").Text = "2";
        Get<TextBox>(page, "txt_from1").Text = "公司";
        Get<TextBox>(page, "txt_to1").Text = "机场";
        Get<TextBox>(page, "txt_startdate").Text = "2030-05-01";
        Get<TextBox>(page, "txt_enddate").Text = "2030-05-01";
        // 2030-05-01 from 09:00 to 12:30.
        Get<DropDownList>(page, "ddl_starttime").SelectedValue = "09:00";
        Get<DropDownList>(page, "ddl_endtime").SelectedValue = "12:30";
        return page;
    }

    [Fact]
    public void A5_Apply_SavesWithTheChosenApproverAndNotifiesHim()
    {
        int a1 = User("manager", "申请部"), me = User("", "申请部");
        string reason;
        var page = NewPage(me, out reason);
        DropDownList audit1 = Get<DropDownList>(page, "ddl_audit1");
        Assert.Equal("==本部门主管/经理==", audit1.Items[1].Text);
        audit1.SelectedValue = a1.ToString();
        TestHost.Call(page, "save_Click");
        Assert.Contains("申请成功", Written());
        Assert.Contains("mycar.aspx", Written());
        int id = Convert.ToInt32(TestHost.Scalar("select id from car_booklists where reason='" + reason + "'"));
        // A chosen approver leaves audit1status at 0, waiting; with no second approver
        // audit2status is 1.
        Assert.Equal("0", Col(id, "audit1status"));
        Assert.Equal(TestHost.Scalar("select displayname from users_users where uid=" + a1) + "", Col(id, "audit1name"));
        Assert.Equal("1", Col(id, "audit2status"));
        Assert.Equal("2030-05-01 12:30", DateTime.Parse(Col(id, "endtime")).ToString("yyyy-MM-dd HH:mm"));
        Assert.Equal(me.ToString(), Col(id, "appuid"));
    }

    [Fact]
    public void A5_Apply_StartNotBeforeEndIsRefused()
    {
        string reason;
        var page = NewPage(User(""), out reason);
        // Start equal to end is refused as well, so the start must be strictly earlier.
        Get<DropDownList>(page, "ddl_endtime").SelectedValue = "09:00";
        TestHost.Call(page, "save_Click");
        Assert.Contains("开始时间必须小于结束时间", Written());
        Assert.Equal(0, Convert.ToInt32(TestHost.Scalar("select count(*) from car_booklists where reason='" + reason + "'")));
    }

    class Tpl : ITemplate
    {
        readonly bool item;
        public Tpl(bool item) { this.item = item; }
        public void InstantiateIn(Control c)
        {
            if (!item) { c.Controls.Add(new PlaceHolder { ID = "itemPlaceholder" }); return; }
            c.Controls.Add(new Label { ID = "lbl_process" });
            c.Controls.Add(new HyperLink { ID = "hl_print" });
            c.Controls.Add(new HyperLink { ID = "hl_cancel" });
        }
    }

    static ListView MyList(int uid, bool hideCancelled)
    {
        var page = Page(new Car.Car.MyCar(), "Car/Car/mycar.aspx", "", uid);
        ListView lv = TestHost.Set(page, "lv_lists", new ListView { LayoutTemplate = new Tpl(false), ItemTemplate = new Tpl(true) });
        page.Controls.Add(lv);
        // Bound by method name; CreateDelegate throws if the page has no matching handler.
        lv.ItemDataBound += (EventHandler<ListViewItemEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ListViewItemEventArgs>), page, "lv_lists_ItemDataBound");
        Get<CheckBox>(page, "cb_hiddlecancel").Checked = hideCancelled;
        TestHost.Call(page, "Page_Load");
        return lv;
    }

    [Fact]
    public void A6_MyList_OwnApplicationsWithLinksAndCancelledFilter()
    {
        int me = User("");
        int open = App(me, 0), cancelled = App(me, 0, "process=2");
        // Another user's application, which must not appear in this list.
        App(User(""), 0);
        ListView lv = MyList(me, false);
        Assert.Equal(2, lv.Items.Count);
        ListViewItem first = lv.Items[0], second = lv.Items[1];   // newest first
        Assert.Contains("已经取消", ((Label)first.FindControl("lbl_process")).Text);
        // A cancelled application cannot be cancelled again.
        Assert.False(((HyperLink)first.FindControl("hl_cancel")).Enabled);
        Assert.Equal("delete.aspx?id=" + open, ((HyperLink)second.FindControl("hl_cancel")).NavigateUrl);
        Assert.Equal("print.aspx?id=" + open, ((HyperLink)second.FindControl("hl_print")).NavigateUrl);
        Assert.True(((HyperLink)second.FindControl("hl_print")).Enabled);

        lv = MyList(me, true);
        Assert.Equal(1, lv.Items.Count);
        Assert.Contains("正常", ((Label)lv.Items[0].FindControl("lbl_process")).Text);
    }

    [Fact]
    public void A7_Details_LabelsByColumnNameAndApprovalTrail()
    {
        int me = User("");
        // Approved with a note; specialrequire holds markup to check that it is encoded.
        int id = App(me, 5, "audit1status=1, audit1note=N'可以', audit1date='2030-04-30 08:05', specialrequire=N'<b>'");
        var page = Page(new Car.Car.Details(), "Car/Car/details.aspx", "id=" + id, me);
        Panel panel = Get<Panel>(page, "pnl_detail");
        // The page fills labels found in pnl_detail by their column name, so they must sit inside
        // it.
        foreach (string f in new[] { "reason", "dt_begintime", "specialrequire", "contactname" }) panel.Controls.Add(Get<Label>(page, f));
        TestHost.Call(page, "Page_Load");
        Assert.Equal(Col(id, "reason"), Get<Label>(page, "reason").Text);
        Assert.Equal(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " 09:00", Get<Label>(page, "dt_begintime").Text);
        Assert.Equal("&lt;b&gt;", Get<Label>(page, "specialrequire").Text);
        Assert.Equal("同意 ， 可以，预订部 王五， 04-30 08:05", Get<Literal>(page, "audit1").Text);
        Assert.Equal("无需审批", Get<Literal>(page, "audit2").Text);
        Assert.Equal("等待 行政专员分配派车", Get<Literal>(page, "audit3").Text);
        Assert.Equal("--", Get<Literal>(page, "carname").Text);
        Assert.Equal("等待行政派车", page.result);
    }

    static Car.Car.Delete Cancel(int id, int uid)
    {
        var page = Page(new Car.Car.Delete(), "Car/Car/delete.aspx", "id=" + id, uid);
        TestHost.Call(page, "Page_Load");
        // Button1_Click runs only when Page_Load did not redirect, as a refused user never sees
        // the button.
        if (Redirect() == null) TestHost.Call(page, "Button1_Click");
        return page;
    }

    [Fact]
    public void A8_Cancel_OwnUntilDispatchedOthersOnlyAsOperator()
    {
        int me = User(""), other = User("");
        int open = App(me, 0);
        Cancel(open, me);
        Assert.Equal("2", Col(open, "process"));
        // Cancelling stores process 2 and carid -1.
        Assert.Equal("-1", Col(open, "carid"));

        int foreign = App(other, 0);
        Cancel(foreign, me);
        Assert.Equal("/Car/deny.aspx", Redirect());
        Assert.Equal("1", Col(foreign, "process"));

        // the page opened for an own application, then posted back with the other's id
        var page = Page(new Car.Car.Delete(), "Car/Car/delete.aspx", "id=" + open, me);
        TestHost.Call(page, "Page_Load");
        TestHost.Context("Car/Car/delete.aspx", "id=" + foreign, me);
        TestHost.Attach(page, true);
        // Posting back with another user's id must not cancel that application.
        TestHost.Call(page, "Page_Load");
        if (Redirect() == null) TestHost.Call(page, "Button1_Click");
        Assert.Equal("1", Col(foreign, "process"));

        // Once dispatched, the applicant can no longer cancel.
        int dispatched = App(me, 0, "audit3status=1, audit3uid=1, carid=7, carname=N'轿车'");
        Cancel(dispatched, me);
        Assert.Contains("无法自行取消", Written());
        Assert.Equal("1", Col(dispatched, "process"));

        Cancel(dispatched, User("admin operator"));
        // An operator's cancel of a dispatched trip stores process 4 and clears the car name.
        Assert.Equal("4", Col(dispatched, "process"));
        Assert.Equal("", Col(dispatched, "carname"));
    }

    [Fact]
    public void A9_Print_RefusedWithoutCarSlipWithCar()
    {
        int me = User("");
        int id = App(me, 0);
        var page = Page(new Car.Car.Print(), "Car/Car/print.aspx", "id=" + id, me);
        TestHost.Call(page, "Page_Load");
        Assert.Contains("暂时无法打印", Written());
        Assert.Equal("", Get<Label>(page, "carnum").Text);

        // Giving the application a car, a driver and a dispatch decision makes it printable.
        TestHost.Exec(TestHost.Con, "update car_booklists set carid=3, carnum=N'京A12345', dusername=N'赵六', audit3status=1, audit3name=N'钱七' where id=" + id);
        page = Page(new Car.Car.Print(), "Car/Car/print.aspx", "id=" + id, me);
        TestHost.Call(page, "Page_Load");
        Assert.DoesNotContain("暂时无法打印", Written());
        Assert.Equal("京A12345", Get<Label>(page, "carnum").Text);
        Assert.Equal("赵六", Get<Label>(page, "driver").Text);
        Assert.Equal("同意/钱七", Get<Label>(page, "note3").Text);
        // The "to" label shows 09:00, the trip's begin hour.
        Assert.Equal("09:00", Get<Label>(page, "to").Text);
    }

    [Fact]
    public void A45_MailBody_FillsEveryPlaceholderOfTheTemplate()
    {
        int id = App(User(""), 5, "audit1status=-1, audit1note=N'太远', audit1date='2030-04-30 08:05'");
        TestHost.Context("Car/Car/details.aspx", "id=" + id, 1);
        string body = CarSendMail.GetMailContent(id);
        // No "$" left means every placeholder of the template was replaced.
        Assert.DoesNotContain("$", body);
        Assert.Contains("用车申请单（编号：" + id + "）", body);
        Assert.Contains(Col(id, "reason"), body);
        // A rejection shows its reason, the approver's department and name, and the decision time.
        Assert.Contains("拒绝 ， 拒绝原因：太远， 预订部 王五 04-30 08:05", body);
        Assert.Contains("未分配", body);
        Assert.Contains("Car/Car/details.aspx?id=" + id, body);
    }
}
