/*
 * Exercises mobile car-booking pages, a plain upload page and a picture upload handler. Each test
 * builds the page object, fills its non-public controls, calls its event handler, then checks the
 * written output, the redirect or the database rows. Bookings and cars are seeded directly with
 * SQL, and Id reads the newest matching row back. Post hand-builds a multipart request and
 * installs it as HttpContext.Current, so every handler called afterwards sees that request. Saved
 * finds a stored upload by scanning the current month's folder for a file with exactly the posted
 * content.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

// A29–A36: mobile home, apply, search, free/busy, maintenance, positions; attachment and picture uploads.
public class MobileTests
{
    static string U() { return TestHost.U(); }
    /// <summary>
    /// Minute precision, so seconds are dropped; this format is used both in SQL literals and in
    /// the query strings sent to chk_status.
    /// </summary>
    static string D(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm"); }
    /// <summary>
    /// Read on every access, so it names the same month subfolder the upload code writes into while
    /// the test runs.
    /// </summary>
    static string Month { get { return DateTime.Now.ToString("yyyy-MM"); } }

    static int User(string role)
    {
        // The context is set before the user is created; the returned number is later used as a
        // uid, both for sign-in and in queries on users_users and locations.
        TestHost.Context("Car/M/default.aspx");
        return TestHost.User(role, "员{0}", "移动部");
    }

    static string Car(string num)
    {
        // The name is returned rather than the id, so callers look the id up by carname with Id.
        string car = "c" + U();
        TestHost.Exec(TestHost.Con, "insert into car_lists (carname, carnum) values ('" + car + "', '" + num + "')");
        return car;
    }

    /// <summary>
    /// max(id) picks the newest of several matching rows, so a re-used reason or car name resolves
    /// to the last insert.
    /// </summary>
    static int Id(string table, string where) { return Convert.ToInt32(TestHost.Scalar("select max(id) from " + table + " where " + where)); }

    static int Booking(string reason, DateTime begin, int hours, string extra = "")
    {
        // Rows start with process=1 and appuid=1, and end exactly hours after begin; extra is a
        // raw SET clause such as "carid=3, audit3status=1" applied after the insert.
        TestHost.Exec(TestHost.Con, "insert into car_booklists (reason, udept, begintime, endtime, appuid, process) values (N'" + reason + "', N'移动部', '"
            + D(begin) + "', '" + D(begin.AddHours(hours)) + "', 1, 1)" );
        // The id is found by reason, so each caller passes a reason built from U() to keep it
        // apart from other bookings.
        int id = Id("car_booklists", "reason=N'" + reason + "'");
        if (extra != "") TestHost.Exec(TestHost.Con, "update car_booklists set " + extra + " where id=" + id);
        return id;
    }

    // a POST of form fields and files (name=filename:content) to a page, signed in as uid
    static HttpContext Post(string page, int uid, string[] fields, params string[] files)
    {
        TestHost.Context(page, "", uid);
        string b = "----x" + U();
        var sb = new StringBuilder();
        // Fields come as name,value pairs; the i + 1 bound drops a trailing name that has no
        // value.
        for (int i = 0; i + 1 < fields.Length; i += 2)
            sb.Append("--" + b + "\r\nContent-Disposition: form-data; name=\"" + fields[i] + "\"\r\n\r\n" + fields[i + 1] + "\r\n");
        foreach (string f in files)
        {
            // At most three parts, so content may itself contain ':' or '=', but the field name
            // and filename must not; "attach1=行程.txt:att1" splits into attach1, 行程.txt and att1.
            string[] p = f.Split(new[] { '=', ':' }, 3);
            sb.Append("--" + b + "\r\nContent-Disposition: form-data; name=\"" + p[0] + "\"; filename=\"" + p[1] + "\"\r\nContent-Type: application/octet-stream\r\n\r\n" + p[2] + "\r\n");
        }
        // The closing boundary carries the trailing "--" that ends the multipart body.
        sb.Append("--" + b + "--\r\n");
        // The body is UTF-8 encoded so non-ASCII filenames such as 行程.txt reach the parser as
        // multibyte text; the boundary travels in the content type.
        var ctx = new HttpContext(new PostRequest(page, Encoding.UTF8.GetBytes(sb.ToString()), "multipart/form-data; boundary=" + b, TestHost.Output));
        // The identity name is the uid as text, with "Forms" as the authentication type.
        ctx.User = new GenericPrincipal(new GenericIdentity(uid.ToString(), "Forms"), new string[0]);
        HttpContext.Current = ctx;
        return ctx;
    }

    /// <summary>
    /// Reports the whole body as preloaded, so ReadEntityBody returning 0 simply means there is
    /// nothing more to read; Content-Length is taken from the body array.
    /// </summary>
    class PostRequest : SimpleWorkerRequest
    {
        readonly string path, type; readonly byte[] body;
        public PostRequest(string page, byte[] body, string type, TextWriter o) : base(page, "", o) { path = "/" + page; this.body = body; this.type = type; }
        public override string GetHttpVerbName() => "POST";
        public override string GetFilePath() => path;
        public override string GetUriPath() => path;
        public override string GetPathInfo() => "";
        /// <summary>
        /// Maps the virtual page path onto a file under TestHost.WebRoot.
        /// </summary>
        public override string GetFilePathTranslated() => Path.Combine(TestHost.WebRoot, path.TrimStart('/'));
        public override string GetKnownRequestHeader(int i) =>
            i == HeaderContentType ? type : i == HeaderContentLength ? body.Length.ToString() : base.GetKnownRequestHeader(i);
        public override byte[] GetPreloadedEntityBody() => body;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override int GetTotalEntityBodyLength() => body.Length;
        public override int ReadEntityBody(byte[] buffer, int size) => 0;
    }

    // the file under dir (relative to the web root) holding exactly this content, or null
    static string Saved(string dir, string content)
    {
        string d = Path.Combine(TestHost.WebRoot, dir, Month);
        // Every file in the folder is read whole and compared exactly; the result is null when the
        // month folder is missing or no file matches.
        return Directory.Exists(d) ? Directory.GetFiles(d).FirstOrDefault(f => File.ReadAllText(f) == content) : null;
    }

    /// <summary>
    /// ListView needs a control with ID itemPlaceholder in its layout template; this template
    /// serves as both layout and item template, so binding works without markup.
    /// </summary>
    class Tpl : ITemplate
    {
        public void InstantiateIn(Control c) { c.Controls.Add(new PlaceHolder { ID = "itemPlaceholder" }); }
    }

    /// <summary>
    /// Only instance non-public fields declared on the object's runtime type are found; a missing
    /// name makes GetField return null and the call then fails.
    /// </summary>
    static T Field<T>(object o, string n) { return (T)o.GetType().GetField(n, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o); }

    /// <summary>
    /// Assumes the bound DataSource is a DataSet and takes its first table.
    /// </summary>
    static DataTable Rows(object ds) { return ((DataSet)ds).Tables[0]; }

    [Fact]
    public void A29_Home_ShowsCountsAndSectionsByRole()
    {
        TestHost.Context("Car/M/default.aspx", "", User("drivers"));
        var page = TestHost.Attach(new Car.M.Default());
        // Every section starts hidden, so each Visible flag asserted below can only have been set
        // by Page_Load.
        foreach (string f in new[] { "ph_notcomm", "ph_audit", "ph_assign", "ph_drivers", "ph_tip", "ph_admin" }) TestHost.Set(page, f, new PlaceHolder { Visible = false });
        foreach (string f in new[] { "lt_c1", "lt_c2", "lt_c3", "lt_c4" }) TestHost.Set(page, f, new Literal());
        TestHost.Call(page, "Page_Load");
        Func<string, bool> ph = n => Field<PlaceHolder>(page, n).Visible;
        Assert.True(ph("ph_drivers") && ph("ph_notcomm"));
        Assert.False(ph("ph_admin") || ph("ph_assign"));

        // The same page is re-attached under uid 0, which must send the visitor to the mobile
        // login page.
        TestHost.Context("Car/M/default.aspx", "", 0);
        TestHost.Call(TestHost.Attach(page), "Page_Load");
        Assert.Equal("/Car/M/login.aspx", HttpContext.Current.Response.RedirectLocation);
    }

    // _new.aspx posted with an attachment, first approver chosen (no mail address, so nothing is sent)
    static int Apply(string reason, string file)
    {
        // This user is offered as the only first approver; because it has no mail address, nothing
        // is sent.
        int a1 = User("audit");
        // The trip runs from 09:00 to 11:00 three days ahead, with total posted as 2.
        Post("Car/M/_new.aspx", 1, new[] { "dt1", D(DateTime.Today.AddDays(3).AddHours(9)), "dt2", D(DateTime.Today.AddDays(3).AddHours(11)), "total", "2" }, file);
        var p = TestHost.Attach(new Car.M.New(), true);
        // Every text box holds "x" except reason, which carries the caller's value so the row can
        // be found afterwards.
        foreach (string f in "udept reason udisplayname utel from1 to1 from2 to2 contactname contactdept contacttel contactemail specialrequire".Split(' '))
            TestHost.Set(p, "txt_" + f, new TextBox { Text = f == "reason" ? reason : "x" });
        TestHost.Set(p, "hf_myemail", new HiddenField());
        TestHost.Set(p, "rbl_usecartype", new RadioButtonList()).Items.Add(new ListItem("市内") { Selected = true });
        TestHost.Set(p, "ddl_car", new DropDownList());
        TestHost.Set(p, "ddl_audit1", new DropDownList()).Items.Add(new ListItem("移动部-甲", a1.ToString()) { Selected = true });
        // Value "0" selects no second approver.
        TestHost.Set(p, "ddl_audit2", new DropDownList()).Items.Add(new ListItem("无需二审", "0"));
        p.uid = 1; p.username = "admin";
        TestHost.Call(p, "save_Click");
        Assert.Contains("申请成功", TestHost.Written());
        return Id("car_booklists", "reason=N'" + reason + "'");
    }

    [Fact]
    public void A30_MobileApply_SavesBookingWithAttachment()
    {
        string reason = "a" + U(), content = "att" + U();
        int id = Apply(reason, "attach1=行程.txt:" + content);
        string attach = TestHost.Scalar("select attach from car_booklists where id=" + id) + "";
        string file = Saved("Car/uploads", content);
        Assert.NotNull(file);
        Assert.Contains("../uploads/" + Month + "/" + Path.GetFileName(file), attach);
        Assert.Contains("行程.txt", attach);
        // With no second approver, audit2status is expected to be 1 and numbers to hold the posted
        // total of 2.
        Assert.Equal("1|2", TestHost.Scalar("select audit2status from car_booklists where id=" + id) + "|" + TestHost.Scalar("select numbers from car_booklists where id=" + id));
    }

    static DataTable Search(string key, string date = "all", string types = "all")
    {
        var p = TestHost.Attach(new Car.m.Search());
        TestHost.Set(p, "txt_udept", new TextBox());
        TestHost.Set(p, "txt_key", new TextBox { Text = key });
        var rd = TestHost.Set(p, "rbl_date", new RadioButtonList());
        // Exactly one item per list is selected, matching the requested filter; every other item
        // stays unselected.
        foreach (string v in new[] { "all", "today", "tomorrow", "week" }) rd.Items.Add(new ListItem(v) { Selected = v == date });
        var rt = TestHost.Set(p, "rbl_types", new RadioButtonList());
        foreach (string v in new[] { "all", "yes", "no" }) rt.Items.Add(new ListItem(v) { Selected = v == types });
        var lv = TestHost.Set(p, "lv_lists", new ListView { LayoutTemplate = new Tpl(), ItemTemplate = new Tpl() });
        // The ListView must sit in the page's control tree so it can instantiate its templates
        // when bound.
        p.Controls.Add(lv);
        TestHost.Call(p, "Page_Load");
        return Rows(lv.DataSource);
    }

    [Fact]
    public void A31_MobileSearch_FindsByDriverName()
    {
        string driver = "d" + U();
        TestHost.Context("Car/M/_search.aspx");
        // Dispatched via audit3status=1 and given a car, so the "yes" filter keeps it and "no"
        // drops it.
        int id = Booking("s" + U(), DateTime.Now.AddDays(1), 2, "dusername=N'" + driver + "', carid=3, audit3status=1");
        Assert.Equal(new[] { id }, Search(driver).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["id"])));
        Assert.Equal(1, Search(driver, "all", "yes").Rows.Count);
        Assert.Equal(0, Search(driver, "all", "no").Rows.Count);
    }

    [Fact]
    public void A31_SearchDateRanges_TodayTomorrowWeek()
    {
        string key = "k" + U();
        TestHost.Context("Car/M/_search.aspx");
        var today = DateTime.Today;
        // Bookings at today 12:00, tomorrow 08:00, five days out and nine days out; week covers
        // the first three and all covers every one.
        int t0 = Booking(key, today.AddHours(12), 1), t1 = Booking(key, today.AddDays(1).AddHours(8), 1),
            t5 = Booking(key, today.AddDays(5), 1), t9 = Booking(key, today.AddDays(9), 1);
        // Placed inside today, so the today result shows that process=2 rows are excluded.
        Booking(key, today.AddHours(13), 1, "process=2"); // cancelled
        // The ids are sorted numerically so the expected strings do not depend on row order.
        Func<string, string> ids = d => string.Join(",", Search(key, d).Rows.Cast<DataRow>().Select(r => r["id"].ToString()).OrderBy(s => int.Parse(s)));
        Assert.Equal(t0 + "", ids("today"));
        Assert.Equal(t1 + "", ids("tomorrow"));
        Assert.Equal(t0 + "," + t1 + "," + t5, ids("week"));
        Assert.Equal(t0 + "," + t1 + "," + t5 + "," + t9, ids("all"));
    }

    static string Status(string types, string name, DateTime from, DateTime to)
    {
        TestHost.Context("Car/M/ajax/chk_status.aspx", "types=" + types + "&dt1=" + HttpUtility.UrlEncode(D(from)) + "&dt2=" + HttpUtility.UrlEncode(D(to)));
        TestHost.Call(TestHost.Attach(new Car.m.ajax.chk_status()), "Page_Load");
        // Matches the JSON entry whose name starts with the given name and captures its status;
        // "missing" is returned when no entry matches.
        var m = System.Text.RegularExpressions.Regex.Match(TestHost.Written(), "\"name\":\"" + name + "[^\"]*\",\"status\":\"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : "missing";
    }

    [Fact]
    public void A32_FreeBusy_CarTurnsBusyWhenDispatched()
    {
        TestHost.Context("Car/M/ajax/chk_status.aspx");
        string car = Car("A1");
        int carid = Id("car_lists", "carname='" + car + "'");
        DateTime b = DateTime.Today.AddDays(20).AddHours(9);
        int id = Booking("f" + U(), b, 2, "carid=" + carid);
        // Linked to a car but not yet dispatched, the car still reads 空闲.
        Assert.Equal("空闲", Status("car", car, b, b.AddHours(1)));
        TestHost.Exec(TestHost.Con, "update car_booklists set audit3status=1 where id=" + id);
        Assert.Equal("繁忙", Status("car", car, b, b.AddHours(1)));

        var page = TestHost.Attach(new Car.m.SearchStatus());
        TestHost.Call(page, "Page_Load");
        // The initial start time is the current hour with minutes zeroed.
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd HH:00"), page.initdt1);
    }

    [Fact]
    public void A32_FreeBusy_OnlyOverlappingLiveDispatchedBookingsCount()
    {
        int driver = User("drivers");
        string car = Car("B2"), dname = TestHost.Scalar("select displayname from users_users where uid=" + driver) + "";
        int carid = Id("car_lists", "carname='" + car + "'");
        DateTime b = DateTime.Today.AddDays(30).AddHours(9);
        // The live booking runs 09:00–11:00; the one a day later has process=2.
        Booking("f" + U(), b, 2, "carid=" + carid + ", duid=" + driver + ", audit3status=1");
        Booking("f" + U(), b.AddDays(1), 2, "carid=" + carid + ", duid=" + driver + ", audit3status=1, process=2");
        // A 10:00–14:00 window overlaps 09:00–11:00, so the car is busy; the driver is likewise
        // busy for 09:00–10:00.
        Assert.Equal("繁忙", Status("car", car, b.AddHours(1), b.AddHours(5)));
        Assert.Equal("繁忙", Status("driver", dname, b, b.AddHours(1)));
        Assert.Equal("空闲", Status("driver", dname, b.AddDays(1), b.AddDays(1).AddHours(1)));
        // A window starting at 11:00 only touches the booking's end, and 06:00–09:00 only touches
        // its start, so neither counts as overlap.
        Assert.Equal("空闲", Status("car", car, b.AddHours(2), b.AddHours(4)));
        Assert.Equal("空闲", Status("car", car, b.AddHours(-3), b));
        Assert.Equal("空闲", Status("car", car, b.AddDays(1), b.AddDays(1).AddHours(2)));
    }

    [Fact]
    public void A33_Maintenance_AddThenOpenShowsItsCar()
    {
        TestHost.Context("Car/M/CarMaintain_Add.aspx");
        string note = "n" + U(), car = Car("m");
        int carid = Id("car_lists", "carname='" + car + "'");
        // Drops any cached entry under "car" before the page is built.
        HttpRuntime.Cache.Remove("car");
        var p = TestHost.Attach(new Car.m.CarMaintain_Add(), true);
        var ddl = TestHost.Set(p, "ddl_car", new DropDownList());
        ddl.Items.Add(new ListItem(car + "(M1)", carid + ""));
        TestHost.Set(p, "types", new RadioButtonList()).Items.Add(new ListItem("洗车") { Selected = true });
        TestHost.Set(p, "fee", new TextBox { Text = "80" });
        TestHost.Set(p, "txt_date", new TextBox { Text = "2024-05-06" });
        var txt = TestHost.Set(p, "txt_note", new TextBox { Text = note });
        TestHost.Set(p, "txt_opname", new TextBox());
        TestHost.Set(p, "btn_submit", new Button());
        TestHost.Call(p, "save_Click");
        Assert.Equal("/Car/M/carmaintain.aspx", HttpContext.Current.Response.RedirectLocation);
        int id = Id("car_maintain", "note='" + note + "'");
        // Columns are read one per query and joined; carname is the list item text, including the
        // "(M1)" suffix.
        Assert.Equal(carid + "|" + car + "(M1)|洗车|80|管理员", string.Join("|", new[] { "carid", "carname", "types", "fee", "opusername" }.Select(c => TestHost.Scalar("select " + c + " from car_maintain where id=" + id))));

        TestHost.Context("Car/M/CarMaintain_Add.aspx", "id=" + id);
        // The list and note are emptied, so the values checked below can only come from Page_Load
        // reading the saved row by its id.
        ddl.Items.Clear(); txt.Text = "";
        TestHost.Call(TestHost.Attach(p), "Page_Load");
        Assert.Equal(carid + "|" + note, ddl.SelectedValue + "|" + txt.Text);
    }

    // A34: a position is stored for the signed-in user
    [Fact]
    public void A34_Position_StoredForTheSignedInUserNotAPostedOne()
    {
        int me = User(""), other = User("");
        string addr = "addr" + U();
        // The query string names another uid, while the request is signed in as me.
        TestHost.Context("Car/M/ajax/index.aspx", "lat=31.2&lng=121.5&address=" + HttpUtility.UrlEncode(addr) + "&uid=" + other, me);
        TestHost.Call(TestHost.Attach(new Car.m.ajax.updatelocation()), "Page_Load");
        // The stored uid must be the signed-in one; the first character of username is 员, from the
        // "员{0}" name format used by User.
        Assert.Equal(me + "|31.2|121.5|员", TestHost.Scalar("select convert(nvarchar(20), uid) + '|' + lat + '|' + lng + '|' + substring(username, 1, 1) from locations where address='" + addr + "'"));
    }

    static string Upload(string filename, string content)
    {
        // The file part is named "f", the same as the FileUpload ID set on the page.
        Post("simpleuploadfile.aspx", 1, new string[0], "f=" + filename + ":" + content);
        var p = TestHost.Attach(new SimlpeUploadFile(), true);
        // Added to the page so the control can resolve its posted file.
        p.Controls.Add(TestHost.Set(p, "f", new FileUpload()));
        TestHost.Call(p, "Button1_Click");
        return TestHost.Written();
    }

    [Fact]
    public void A35_AttachmentUpload_SavesUnderUploads()
    {
        string content = "doc" + U();
        Assert.DoesNotContain("禁止", Upload("报告.pdf", content));
        Assert.EndsWith(".pdf", Saved("uploads", content));
    }

    static string Pic(string filename, string content)
    {
        var ctx = Post("purchase/purchase/_uploadpic.ashx", 1, new string[0], "file=" + filename + ":" + content);
        // The handler is called directly with the Post context, and its output is read from that
        // same context.
        new purchase.purchase._uploadpic().ProcessRequest(ctx);
        return TestHost.Written(ctx);
    }

    [Fact]
    public void A36_PictureUpload_AnswersJsonWithSavedPath()
    {
        string content = "png" + U();
        string json = Pic("car.png", content);
        string file = Saved("purchase/uploads", content);
        Assert.NotNull(file);
        // The reply is compared character for character: result holds the original filename and id
        // the saved path relative to the page.
        Assert.Equal("{\"jsonrpc\" : \"2.0\", \"result\" :\"car.png\", \"id\" : \"../uploads/" + Month + "/" + Path.GetFileName(file) + "\"}", json);
    }

    [Fact]
    public void Uploads_RefuseDisallowedTypesOnEveryPath()
    {
        string c1 = "bad" + U(), c2 = "bad" + U(), c3 = "bad" + U(), c4 = "bad" + U();
        // The upload page refuses .exe with a message and stores nothing.
        Assert.Contains("禁止上传.exe类型的文件", Upload("x.exe", c1));
        Assert.Null(Saved("uploads", c1));

        string reason = "a" + U();
        // An .aspx attachment still lets the booking save, but it leaves attach empty and writes
        // no file.
        int id = Apply(reason, "attach1=x.aspx:" + c2);
        Assert.Equal("", TestHost.Scalar("select attach from car_booklists where id=" + id) + "");
        Assert.Null(Saved("Car/uploads", c2));

        // The picture handler answers code 105 for .txt and even for .pdf, which the plain upload
        // page accepted above.
        foreach (var f in new[] { new[] { "x.txt", c3 }, new[] { "x.pdf", c4 } })
        {
            Assert.Contains("\"code\": 105", Pic(f[0], f[1]));
            Assert.Null(Saved("purchase/uploads", f[1]));
        }
    }
}
