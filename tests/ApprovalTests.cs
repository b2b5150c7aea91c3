/*
 * Drives the car-booking pages through first and second approval, dispatch, return, driver's tasks
 * and search against the database. Helpers insert users, cars and applications with raw SQL. Each
 * page object is then given a request context, attached, filled with the server controls its
 * markup would declare, and its private handlers (Page_Load, then button or change handlers) are
 * called by name. Every page helper uses the same order: Context, Attach, the control fields, then
 * Page_Load. Results are checked in two places: the car_booklists row (Col, Status) and what the
 * page bound to its list controls (Has, Label).
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

// A10–A15: first and second approval, dispatch, return, driver's tasks, search.
// The lists sit behind body.Master's expiry check: the page objects are built and their code called directly.
// Users made here have no mail address or mobile, so the pages send nothing.
public class ApprovalTests
{
    static string U() { return TestHost.U(); }

    /// <summary>
    /// Sets a Search.aspx request context first, then creates a user with the given role in dept
    /// 测试部 and returns its uid. The second argument is the name pattern that A15 wraps in markup.
    /// </summary>
    static int User(string role)
    {
        TestHost.Context("Car/Car/Search.aspx");
        return TestHost.User(role, "{0}", "测试部");
    }

    /// <summary>
    /// Appending "" turns a null or DBNull result into an empty string, so a missing user compares
    /// as "".
    /// </summary>
    static string Name(int uid) { return TestHost.Scalar("select displayname from users_users where uid=" + uid) + ""; }

    // an application as New.aspx inserts it (approvers chosen, nothing decided); "set" is applied afterwards
    static int App(int a1, int a2, string set = "", double hours = 24)
    {
        string reason = "r" + U();
        // The trip begins hours from now and ends two hours later. With hours = 400 it runs from
        // now+400h to now+402h; a negative value puts the start in the past.
        DateTime b = DateTime.Now.AddHours(hours);
        TestHost.Exec(TestHost.Con, "insert into car_booklists (reason, udept, udisplayname, numbers, begintime, endtime, from1, to1, audit1uid, audit1name, audit2uid, audit2name, appuid, appusername, process) values ('"
            + reason + "', N'测试部', N'张三', '2', '" + b.ToString("yyyy-MM-dd HH:mm") + "', '" + b.AddHours(2).ToString("yyyy-MM-dd HH:mm") + "', N'公司', N'机场', "
            + a1 + ", N'甲', " + a2 + ", N'乙', 1, N'张三', 1)");
        int id = Convert.ToInt32(TestHost.Scalar("select id from car_booklists where reason='" + reason + "'"));
        // The set text is spliced into the UPDATE as is. For example, "audit1status=1,
        // audit2status=1" marks the first two levels as already approved.
        if (set != "") TestHost.Exec(TestHost.Con, "update car_booklists set " + set + " where id=" + id);
        return id;
    }

    /// <summary>
    /// Inserts a car in use with the given driver and returns its id, looked up by its carname.
    /// </summary>
    static int Car(int driver)
    {
        string u = U();
        TestHost.Exec(TestHost.Con, "insert into car_lists (carname, carnum, color, duid, status) values ('c" + u + "', 'n" + u + "', N'白', " + driver + ", N'在用')");
        return Convert.ToInt32(TestHost.Scalar("select id from car_lists where carname='c" + u + "'"));
    }

    /// <summary>
    /// Reads one column of the application as text; DBNull becomes "".
    /// </summary>
    static string Col(int id, string col) { return TestHost.Scalar("select " + col + " from car_booklists where id=" + id) + ""; }

    /// <summary>
    /// Feeds the seven audit fields and process of the row to GetAuditStatus. A fresh application
    /// whose audit1name is 甲 gives "等待甲审批" (A10).
    /// </summary>
    static string Status(int id)
    {
        DataTable t = new DataTable();
        new SqlDataAdapter("select * from car_booklists where id=" + id, TestHost.Con).Fill(t);
        DataRow r = t.Rows[0];
        return CarBLLHelper.GetAuditStatus(r["audit1status"] + "", r["audit1name"] + "", r["audit2status"] + "", r["audit2name"] + "", r["audit3status"] + "", r["audit3name"] + "", r["process"] + "");
    }

    /// <summary>
    /// Assumes the page bound a DataSet and takes its first table.
    /// </summary>
    static DataTable Rows(object dataSource) { return ((DataSet)dataSource).Tables[0]; }

    /// <summary>
    /// True only when exactly one bound row has this id.
    /// </summary>
    static bool Has(object dataSource, int id) { return Rows(dataSource).Select("id=" + id).Length == 1; }

    /// <summary>
    /// An item template with no ids adds the PlaceHolder named itemPlaceholder, which a ListView
    /// layout template must contain. Ids starting with "hl_" become HyperLinks and all others
    /// become Labels, so the casts after FindControl in the tests match.
    /// </summary>
    class Tpl : ITemplate
    {
        readonly string[] ids;
        public Tpl(params string[] ids) { this.ids = ids; }
        public void InstantiateIn(Control c)
        {
            if (ids.Length == 0) c.Controls.Add(new PlaceHolder { ID = "itemPlaceholder" });
            foreach (string id in ids) c.Controls.Add(id.StartsWith("hl_") ? (Control)new HyperLink { ID = id } : new Label { ID = id });
        }
    }

    // a ListView whose item template holds the controls the markup declares
    static ListView Lv(Page page, params string[] ids)
    {
        ListView lv = TestHost.Set(page, "lv_lists", new ListView { LayoutTemplate = new Tpl(), ItemTemplate = new Tpl(ids) });
        // The handler is hooked by reflection only when the page class declares it, so pages
        // without an ItemDataBound handler still bind.
        if (page.GetType().GetMethod("lv_lists_ItemDataBound", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null)
            lv.ItemDataBound += (s, e) => TestHost.Call(page, "lv_lists_ItemDataBound", s, e);
        page.Controls.Add(lv);
        TestHost.Set(page, "DataPager1", new DataPager());
        return lv;
    }

    // an approval/dispatch list (audit1/2/3.aspx) as uid
    static ListView List(Page page, int uid, string label, bool showall = false)
    {
        // Audit1, Audit2 and Audit3 all run under the audit1.aspx path; only uid and page class
        // differ.
        TestHost.Context("Car/Car/audit1.aspx", "", uid);
        TestHost.Attach(page);
        // With showall false, only undecided applications are listed. A10 shows an approved one
        // dropping out of the list but still showing 审批同意 once showall is true.
        TestHost.Set(page, "cb_showall", new CheckBox { Checked = showall });
        ListView lv = Lv(page, label);
        TestHost.Call(page, "Page_Load");
        return lv;
    }

    /// <summary>
    /// Finds the bound item whose id column matches and returns the text of the named label, or
    /// null when no item matches.
    /// </summary>
    static string Label(ListView lv, int id, string label)
    {
        foreach (ListViewDataItem item in lv.Items)
            if (((DataRowView)item.DataItem)["id"].ToString() == id.ToString()) return ((Label)item.FindControl(label)).Text;
        return null;
    }

    /// <summary>
    /// The values "1" and "-1" are what the pages store as audit status: A10 expects audit1status
    /// "1" and A11 expects audit2status "-1".
    /// </summary>
    static RadioButtonList Choice(string value)
    {
        RadioButtonList r = new RadioButtonList();
        r.Items.Add(new ListItem("同意", "1"));
        r.Items.Add(new ListItem("拒绝", "-1"));
        r.SelectedValue = value;
        return r;
    }

    // the approval popup (appformaudit1/2.aspx) posted back with a decision
    static void Decide(Page page, int id, int uid, string value)
    {
        // Both Audit1_Audit and Audit2_Audit are run under the appformaudit1.aspx path. The note
        // "意见" plus the value is what A10 finds in audit1note.
        TestHost.Context("Car/Car/appformaudit1.aspx", "id=" + id, uid);
        TestHost.Attach(page, true);
        TestHost.Set(page, "ddl_totalpoint", Choice(value));
        TestHost.Set(page, "txt_note", new TextBox { Text = "意见" + value });
        TestHost.Call(page, "Page_Load");
        // As in a real postback, Page_Load runs before the submit handler.
        TestHost.Call(page, "btnSubmit_Click");
    }

    [Fact]
    public void A10_FirstApproval_ListThenApproveHandsOnToTheSecondApprover()
    {
        // App stores the placeholder names 甲 and 乙 as approver names, so the status text names
        // them rather than the users.
        int a1 = User("audit"), a2 = User("manager");
        int id = App(a1, a2);
        Assert.True(Has(List(new Car.Car.Audit1(), a1, "lbl_audit1result").DataSource, id));
        Assert.Equal("等待甲审批", Status(id));

        Decide(new Car.Car.Audit1_Audit(), id, a1, "1");
        Assert.Equal("1", Col(id, "audit1status"));
        // After the decision, audit1name holds the approver's display name from users_users
        // instead of 甲.
        Assert.Equal(Name(a1), Col(id, "audit1name"));
        Assert.Equal("意见1", Col(id, "audit1note"));

        Assert.False(Has(List(new Car.Car.Audit1(), a1, "lbl_audit1result").DataSource, id));
        Assert.Equal("审批同意", Label(List(new Car.Car.Audit1(), a1, "lbl_audit1result", true), id, "lbl_audit1result"));
        Assert.True(Has(List(new Car.Car.Audit2(), a2, "lbl_audit2result").DataSource, id));
        Assert.Equal("等待乙审批", Status(id));
    }

    [Fact]
    public void A10_ApprovalPopup_SendsUsersWithoutAnApproverRoleToDeny()
    {
        int plain = User("nobody");
        var page = new Car.Car.Audit1_Audit();
        // A user whose only role is "nobody" is expected to be redirected to the deny page during
        // Page_Load.
        TestHost.Context("Car/Car/appformaudit1.aspx", "id=1", plain);
        TestHost.Attach(page);
        TestHost.Call(page, "Page_Load");
        Assert.Equal("/Car/deny.aspx", HttpContext.Current.Response.RedirectLocation);
    }

    [Fact]
    public void A11_SecondApproval_RejectStopsTheApplication()
    {
        int a2 = User("supervisor");
        // audit1uid is 0 and audit1status is 1, so the application starts already past the first
        // level.
        int id = App(0, a2, "audit1status=1");
        Decide(new Car.Car.Audit2_Audit(), id, a2, "-1");
        Assert.Equal("-1", Col(id, "audit2status"));
        Assert.Contains("拒绝", Label(List(new Car.Car.Audit2(), a2, "lbl_audit2result", true), id, "lbl_audit2result"));
        Assert.Equal(Name(a2) + "审批<font color=red>拒绝</font>派车", Status(id));
        // Even with showall, the admin's dispatch list leaves out an application rejected at the
        // second level.
        Assert.False(Has(List(new Car.Car.Audit3(), 1, "lbl_audit3result", true).DataSource, id));
    }

    // Audit3_Audit.aspx opened by the admin (uid 1) for an application
    static Car.Car.Audit3_Audit Dispatch(int id)
    {
        var p = new Car.Car.Audit3_Audit();
        TestHost.Context("Car/Car/Audit3_Audit.aspx", "id=" + id, 1);
        TestHost.Attach(p);
        // AppendDataBoundItems keeps the "--" entry with the empty value at the top, and what the
        // page binds is added after it.
        foreach (string f in new[] { "ddl_car", "ddl_driver" })
            TestHost.Set(p, f, new DropDownList { AppendDataBoundItems = true }).Items.Add(new ListItem("--", ""));
        foreach (string f in new[] { "lbl_tip", "lbl_tip2", "lbl_begintime", "lbl_endtime" }) TestHost.Set(p, f, new Label());
        foreach (string f in new[] { "txt_note", "txt_noticemobile", "txt_contacttel" }) TestHost.Set(p, f, new TextBox());
        foreach (string f in new[] { "hf_udisplayname", "hf_orgin_carid" }) TestHost.Set(p, f, new HiddenField());
        TestHost.Set(p, "ddl_totalpoint", Choice("1"));
        TestHost.Call(p, "Page_Load");
        return p;
    }

    static void PickCar(Car.Car.Audit3_Audit p, int car)
    {
        // Selecting a value and then calling the change handler stands in for an auto-postback.
        // That handler fills ddl_driver and the two conflict tips.
        Field<DropDownList>(p, "ddl_car").SelectedValue = car.ToString();
        TestHost.Call(p, "ddl_car_SelectedIndexChanged");
    }

    static T Field<T>(object o, string name)
    {
        // Reads a private instance field by name; a misspelt name makes GetField return null and
        // this line throw.
        return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
    }

    [Fact]
    public void A12_Dispatch_ChoosesCarAndItsDriver()
    {
        int driver = User("drivers"), car = Car(driver);
        int id = App(0, 0, "audit1status=1, audit2status=1", 300);
        var p = Dispatch(id);
        PickCar(p, car);
        Assert.Equal(driver.ToString(), Field<DropDownList>(p, "ddl_driver").SelectedValue);
        Assert.Equal("", Field<Label>(p, "lbl_tip").Text + Field<Label>(p, "lbl_tip2").Text);
        TestHost.Call(p, "btnSubmit_Click");
        // After submit, carid and duid hold the chosen car and driver, audit3status is 1 and
        // dusername is the driver's display name.
        Assert.Equal(car + "|" + driver + "|1|" + Name(driver), Col(id, "carid") + "|" + Col(id, "duid") + "|" + Col(id, "audit3status") + "|" + Col(id, "dusername"));
        Assert.Equal("<font color=green>已派车</font>", Status(id));
        Assert.Equal("已经派车", Label(List(new Car.Car.Audit3(), 1, "lbl_audit3result", true), id, "lbl_audit3result"));

        // opened again, the popup starts from the car already given
        Assert.Equal(car.ToString(), Field<DropDownList>(Dispatch(id), "ddl_car").SelectedValue);
    }

    [Fact]
    public void A12_Dispatch_WarnsOnlyWhenCarOrDriverIsBookedInAnOverlappingSpan()
    {
        int driver = User("drivers"), car = Car(driver);
        // The booked trip runs from now+400h to now+402h with this car and driver. The next one,
        // from +401h to +403h, overlaps it by one hour.
        App(0, 0, "audit1status=1, audit2status=1, audit3status=1, carid=" + car + ", duid=" + driver, 400);
        var overlap = Dispatch(App(0, 0, "audit1status=1, audit2status=1", 401));
        PickCar(overlap, car);
        Assert.Contains("用车冲突", Field<Label>(overlap, "lbl_tip").Text);
        Assert.Contains("司机冲突", Field<Label>(overlap, "lbl_tip2").Text);

        // The trip from +402h to +404h touches the booked one only at its end, and the page gives
        // no warning.
        var after = Dispatch(App(0, 0, "audit1status=1, audit2status=1", 402));   // begins when the other ends
        PickCar(after, car);
        Assert.Equal("", Field<Label>(after, "lbl_tip").Text + Field<Label>(after, "lbl_tip2").Text);
    }

    [Fact]
    public void A12_Dispatch_RejectMarksCarMinusOne()
    {
        int id = App(0, 0, "audit1status=1, audit2status=1", 500);
        var p = Dispatch(id);
        // Rejecting stores -1 both in audit3status and in carid.
        Field<RadioButtonList>(p, "ddl_totalpoint").SelectedValue = "-1";
        TestHost.Call(p, "btnSubmit_Click");
        Assert.Equal("-1|-1", Col(id, "carid") + "|" + Col(id, "audit3status"));
        Assert.Equal("<font color=red>拒绝派车</font>", Label(List(new Car.Car.Audit3(), 1, "lbl_audit3result", true), id, "lbl_audit3result"));
        Assert.Contains("拒绝", Status(id));
    }

    [Fact]
    public void A13_ReturnCar_SavesKmAndShowsTheDetail()
    {
        int driver = User("drivers"), car = Car(driver);
        // With hours = -1 the trip started an hour ago and ends in an hour. Carname bus and carnum
        // A1 give the "bus(A1)" text checked below.
        int id = App(0, 0, "audit1status=1, audit2status=1, audit3status=1, carid=" + car + ", carname='bus', carnum='A1', duid=" + driver, -1);

        var list = new Car.Car.Back();
        Assert.True(Has(List(list, driver, "x").DataSource, id));
        Assert.Contains("Back_AddEdit.aspx?id=" + id, list.GetInfo("0", id, null));

        Func<int, Car.Car.Back_AddEdit> open = uid =>
        {
            var page = new Car.Car.Back_AddEdit();
            TestHost.Context("Car/Car/Back_AddEdit.aspx", "id=" + id, uid);
            TestHost.Attach(page);
            foreach (string f in new[] { "txt_carinfo", "txt_km1", "txt_km2", "txt_oil", "txt_oilfee", "txt_wxcontent", "txt_wxfee", "txt_backnote" }) TestHost.Set(page, f, new TextBox());
            TestHost.Set(page, "rbl_wxtypes", new RadioButtonList()).Items.Add(new ListItem("洗车") { Selected = true });
            TestHost.Call(page, "Page_Load");
            return page;
        };
        open(User("drivers")); // another driver may not return this car
        Assert.Equal("/Car/deny.aspx", HttpContext.Current.Response.RedirectLocation);
        var edit = open(driver);
        Assert.Equal("bus(A1)", Field<TextBox>(edit, "txt_carinfo").Text);
        // km1 is 1000 and km2 is 1120.5, so the total on the detail page is 1120.5 − 1000 = 120.5.
        foreach (var kv in new[] { "txt_km1=1000", "txt_km2=1120.5", "txt_oil=20", "txt_backnote=ok" }) Field<TextBox>(edit, kv.Split('=')[0]).Text = kv.Split('=')[1];
        TestHost.Call(edit, "submit_Click");
        Assert.Equal("/Car/Car/back.aspx", HttpContext.Current.Response.RedirectLocation);
        // isback becomes 1, and wxtype comes from the radio item selected when the form was
        // opened.
        Assert.Equal("1|洗车", Col(id, "isback") + "|" + Col(id, "wxtype"));
        Assert.Contains("ok", Col(id, "backnote"));

        var detail = new Car.Car.Back_Detail();
        TestHost.Context("Car/Car/back_detail.aspx", "id=" + id, driver);
        TestHost.Attach(detail);
        Panel pl = TestHost.Set(detail, "pl_cnt", new Panel());
        // The labels are found inside pl_cnt by ID. Their order here (carinfo, km2, oil, wxtype)
        // is the order of the joined text checked below.
        foreach (string c in new[] { "carinfo", "km2", "oil", "wxtype" }) pl.Controls.Add(new Label { ID = c });
        TestHost.Call(detail, "Page_Load");
        Assert.Equal("120.5", detail._totalkm);
        Assert.Equal("bus(A1)|1120.5|20|洗车", string.Join("|", pl.Controls.Cast<Label>().Select(l => l.Text)));
        Assert.Contains("back_detail.aspx?id=" + id, list.GetInfo("1", id, null));
    }

    [Fact]
    public void A13_ReturnList_OperatorSeesEveryDispatchedCar_DriverOnlyTheirOwn()
    {
        int driver = User("drivers"), other = User("drivers");
        // With hours = -2 both trips began two hours ago and end now.
        int mine = App(0, 0, "audit3status=1, carid=" + Car(driver) + ", duid=" + driver, -2);
        int theirs = App(0, 0, "audit3status=1, carid=" + Car(other) + ", duid=" + other, -2);
        object driverList = List(new Car.Car.Back(), driver, "x").DataSource;
        Assert.True(Has(driverList, mine));
        Assert.False(Has(driverList, theirs));
        // A user with the roles "admin operator" sees both drivers' trips, while each driver sees
        // only their own.
        object operatorList = List(new Car.Car.Back(), User("admin operator"), "x").DataSource;
        Assert.True(Has(operatorList, mine) && Has(operatorList, theirs));
    }

    [Fact]
    public void A14_MyTask_ShowsADriverOnlyTheirOwnDispatchedTrips()
    {
        int driver = User("drivers"), other = User("drivers");
        int mine = App(0, 0, "audit3status=1, carid=1, duid=" + driver, 5);
        int theirs = App(0, 0, "audit3status=1, carid=1, duid=" + other, 5);
        var p = new Car.Car.MyTask();
        TestHost.Context("Car/Car/MyTask.aspx", "", driver);
        TestHost.Attach(p);
        Repeater r = TestHost.Set(p, "rpt_list", new Repeater());
        TestHost.Call(p, "Page_Load");
        Assert.True(Has(r.DataSource, mine));
        Assert.False(Has(r.DataSource, theirs));
        // isOld gives "" for a time in the future and "gray" for one in the past.
        Assert.Equal("", p.isOld(DateTime.Now.AddHours(1)));
        Assert.Equal("gray", p.isOld(DateTime.Now.AddHours(-1)));
    }

    static Car.Car.Search Search(string reason, string types, string appType, string cars = "")
    {
        var p = new Car.Car.Search();
        TestHost.Context("Car/Car/Search.aspx", "", 1);
        TestHost.Attach(p);
        foreach (string f in new[] { "txt_udept", "txt_startdate", "txt_enddate", "txt_udisplayname", "txt_drivers" }) TestHost.Set(p, f, new TextBox());
        TestHost.Set(p, "txt_cars", new TextBox { Text = cars });
        TestHost.Set(p, "txt_reason", new TextBox { Text = reason });
        foreach (string f in new[] { "lt_drivers", "lt_car", "lt_depts" }) TestHost.Set(p, f, new Literal());
        // Each array holds the field name, three item values and the value to select. Items added
        // as plain strings have equal text and value.
        foreach (var rb in new[] { new[] { "rbl_types", "all", "yes", "no", types }, new[] { "rbl_app_type", "all", "normal", "cancel", appType } })
        {
            RadioButtonList l = TestHost.Set(p, rb[0], new RadioButtonList());
            for (int i = 1; i <= 3; i++) l.Items.Add(rb[i]);
            l.SelectedValue = rb[4];
        }
        Lv(p, "lbl_process", "hl_print", "hl_cancel");
        TestHost.Call(p, "Page_Load");
        return p;
    }

    [Fact]
    public void A15_Search_FiltersByReasonDispatchAndCancel()
    {
        int driver = User("drivers"), marked = TestHost.User("drivers", "<i>{0}</i>");
        // process=2 marks the application as cancelled, which A15 expects as the 已经取消 label and a
        // disabled print link. audit3status=1 counts as dispatched for the "yes" filter.
        int id = App(0, 0, "process=2, audit3status=1, carid=3", 2);
        string reason = Col(id, "reason");
        var all = Search(reason, "all", "all");
        Assert.Contains(Name(driver), Field<Literal>(all, "lt_drivers").Text);
        Assert.Contains(HttpUtility.HtmlEncode(Name(marked)), Field<Literal>(all, "lt_drivers").Text); // names are shown, not run as markup
        Assert.Equal(1, Field<ListView>(all, "lv_lists").Items.Count);
        Assert.Contains("已经取消", ((Label)Field<ListView>(all, "lv_lists").Items[0].FindControl("lbl_process")).Text);
        Assert.False(((HyperLink)Field<ListView>(all, "lv_lists").Items[0].FindControl("hl_print")).Enabled);

        // The application is dispatched and cancelled, so yes+cancel finds it, while "no" or
        // "normal" filter it out.
        Assert.Equal(1, Field<ListView>(Search(reason, "yes", "cancel"), "lv_lists").Items.Count);
        Assert.Equal(0, Field<ListView>(Search(reason, "no", "all"), "lv_lists").Items.Count);
        Assert.Equal(0, Field<ListView>(Search(reason, "all", "normal"), "lv_lists").Items.Count);
    }

    [Fact] // the page lower-cases its SQL; SQL Server compares case-insensitively
    public void A15_Search_ByCarWhosePlateHasCapitals()
    {
        int id = App(0, 0, "audit3status=1, carid=3, carname=N'商务车', carnum=N'沪A-12345'", 3);
        string reason = Col(id, "reason");
        // The car filter text takes the form name(plate);. A plate differing only in its last
        // digit matches nothing.
        Assert.Equal(1, Field<ListView>(Search(reason, "all", "all", "商务车(沪A-12345);"), "lv_lists").Items.Count);
        Assert.Equal(0, Field<ListView>(Search(reason, "all", "all", "商务车(沪A-12346);"), "lv_lists").Items.Count);
    }

    /// <summary>
    /// Four literals are filled; a hidden literal counts as "". Index 0 counts first approvals, 1
    /// second approvals and 3 the driver's tasks; index 2 is not checked.
    /// </summary>
    static string[] Counts(int uid)
    {
        TestHost.Context("Car/Car/default.aspx", "", uid);
        var lt = new[] { new Literal(), new Literal(), new Literal(), new Literal() };
        CarBLLHelper.GetAuditCount(lt[0], lt[1], lt[2], lt[3], true);
        return Array.ConvertAll(lt, l => l.Visible ? l.Text : "");
    }

    [Fact]
    public void GetAuditCount_CountsEachRolesPendingWork()
    {
        int a1 = User("audit"), a2 = User("manager"), driver = User("drivers");
        // The six rows are: one undecided at a1; one approved by a1 and waiting for a2; one
        // rejected by a1; a dispatched trip in 30 hours; one that began 30 hours ago; and one
        // cancelled (process=2). Only the first, second and fourth count, which gives (1) for a1,
        // a2 and the driver.
        App(a1, a2);
        App(a1, a2, "audit1status=1");
        App(a1, a2, "audit1status=-1");
        App(0, 0, "audit3status=1, duid=" + driver, 30);
        App(0, 0, "audit3status=1, duid=" + driver, -30);
        App(a1, a2, "process=2");
        Assert.Equal("<font color=red>(1)</font>", Counts(a1)[0]);
        Assert.Equal("<font color=red>(1)</font>", Counts(a2)[1]);
        // a2 is the first approver of nothing, so its first-approval count stays hidden and gives
        // "".
        Assert.Equal("", Counts(a2)[0]);
        Assert.Equal("<font color=red>(1)</font>", Counts(driver)[3]);
    }
}
