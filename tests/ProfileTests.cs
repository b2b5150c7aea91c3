/*
 * Drives the profile module's pages from tests: each test builds an HttpContext through TestHost,
 * attaches a page instance, sets the controls it reads and calls its handler by name, then checks
 * the written response, the redirect or the database. The import tests build workbooks in memory
 * with NPOI and post them as a multipart body with one file part. The list and learning tests also
 * run the SelectCommand taken from the page markup directly. Names and codes carry a suffix from
 * U(), so each query picks out only the rows its own test made.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using profile.profile;
using Xunit;

// B1–B6: HR profile pages (staff and history import from Excel, history list and export, learning search,
// export fields, statistics report). The test web root holds the profile application at /profile (its
// pages at /profile/profile), so their "../temp/" is /profile/temp/. Excel files are made here with NPOI.
public class ProfileTests
{
    /// <summary>
    /// Treated as a fresh suffix; B6 calls it once per inserted staff row so no two rows share a
    /// staff code.
    /// </summary>
    static string U() { return TestHost.U(); }

    /// <summary>
    /// Gives every test a current HttpContext before its first step; most tests then replace it
    /// with their own Context call.
    /// </summary>
    public ProfileTests()
    {
        TestHost.Context("profile/profile/reporting_intro.aspx");
    }

    /// <summary>
    /// Reads the import page's source and keeps the second string of each two-string array literal,
    /// dropping "guid", so the sheet headers follow the page's own column map in source order.
    /// </summary>
    static readonly string[] StaffHeads = File.ReadAllLines(Path.Combine(TestHost.Repo, "003_profileprofile/src/profile/staff_staff_Import.aspx.cs"))
        .Select(l => Regex.Match(l, "new string\\[\\] \\{ \"\\w+\", \"([^\"]+)\" \\}")).Where(m => m.Success && m.Groups[1].Value != "guid")
        .Select(m => m.Groups[1].Value).ToArray();

    // a workbook (first row the headers) as the bytes of an .xlsx or .xls file
    static byte[] Excel(bool xlsx, string[] heads, params string[][] rows)
    {
        // The flag picks the file format: XSSF writes .xlsx bytes, HSSF writes the older .xls
        // format that B2 posts.
        IWorkbook b = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
        ISheet s = b.CreateSheet("Sheet1");
        // Runs rows.Length + 1 times: sheet row 0 takes the headers and sheet row r takes rows[r -
        // 1], so two data rows fill sheet rows 0 to 2.
        for (int r = 0; r <= rows.Length; r++)
        {
            IRow row = s.CreateRow(r);
            string[] v = r == 0 ? heads : rows[r - 1];
            // An empty string creates no cell at all, so the importer meets a missing cell; B1
            // relies on this for a NULL birthday and B2 for the 1900-01-01 end date.
            for (int c = 0; c < v.Length; c++) if (v[c] != "") row.CreateCell(c).SetCellValue(v[c]);
        }
        var ms = new MemoryStream();
        b.Write(ms);
        return ms.ToArray();
    }

    /// <summary>
    /// Builds a row in header order from name/value pairs, leaving every unnamed column "" (no
    /// cell). For example Row(heads, "员工号", "S1") puts "S1" at the index of 员工号; a name not in
    /// heads gives index -1 and the assignment throws.
    /// </summary>
    static string[] Row(string[] heads, params string[] pairs)
    {
        string[] v = heads.Select(h => "").ToArray();
        for (int i = 0; i < pairs.Length; i += 2) v[Array.IndexOf(heads, pairs[i])] = pairs[i + 1];
        return v;
    }

    // a multipart post of the page with one file in FileUpload1 (file null: none chosen), signed in as admin
    static T Post<T>(T page, string aspx, string query, string file, byte[] data) where T : Page
    {
        // The boundary must match the one named in the content type passed to Context below.
        const string B = "----profiletest";
        var ms = new MemoryStream();
        // A null file name concatenates as an empty filename, the form a browser posts when no
        // file is chosen; the refusal test uses this.
        byte[] head = Encoding.UTF8.GetBytes("--" + B + "\r\nContent-Disposition: form-data; name=\"FileUpload1\"; filename=\"" + file + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
        byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + B + "--\r\n");
        // A null data writes zero bytes, so the part is present but empty.
        ms.Write(head, 0, head.Length); ms.Write(data ?? new byte[0], 0, data == null ? 0 : data.Length); ms.Write(tail, 0, tail.Length);
        TestHost.Context("profile/profile/" + aspx, query, 1, "multipart/form-data; boundary=" + B, ms.ToArray());
        // Attached as a postback so the handler runs as after a form submit.
        TestHost.Attach(page, true);
        // The FileUpload is stored in the page's field and added to its control tree, giving it
        // the ID FileUpload1 under which it finds the posted part.
        page.Controls.Add(TestHost.Set(page, "FileUpload1", new FileUpload()));
        return page;
    }

    static string Written() { return TestHost.Written(HttpContext.Current); }
    static object Q(string sql) { return TestHost.Scalar(sql); }
    /// <summary>
    /// Convert.ToInt32 throws on DBNull, so N suits only queries that return a value, such as
    /// count(*).
    /// </summary>
    static int N(string sql) { return Convert.ToInt32(Q(sql)); }
    /// <summary>
    /// Inserts an active profile and returns its staffid found by staff code. extra and values add
    /// columns and must each start with a comma, as in Staff(code, ", joinin", ", '...'").
    /// </summary>
    static int Staff(string code, string extra = "", string values = "")
    {
        TestHost.Exec(TestHost.Con, "insert into hr_profiles (displayname, staffcode, dept, status" + extra + ") values (N'员工" + code + "', '" + code + "', N'部门" + code + "', N'在职'" + values + ")");
        return Convert.ToInt32(Q("select staffid from hr_profiles where staffcode='" + code + "'"));
    }

    /// <summary>
    /// Header rows for the edu and jc history kinds; they share the first three columns with the
    /// works sheet in B2.
    /// </summary>
    static readonly string[] Edu = { "员工号", "开始日期", "结束日期", "所在学校", "院系", "班级", "专业", "备注" };
    static readonly string[] Jc = { "员工号", "开始日期", "结束日期", "奖惩类别", "奖惩金额", "其他", "奖惩原因", "备注" };

    /// <summary>
    /// The types query value selects which history kind the page imports into hr_6.
    /// </summary>
    static void History(string types, string file, byte[] data)
    {
        var page = Post(new staff_history_import(), "staff_history_import.aspx", "types=" + types, file, data);
        TestHost.Call(page, "btn_submit_Click");
    }

    [Fact]
    public void B1_StaffImport_BulkCopiesTheSheet_MapsTheDept_EmptyDatesNull()
    {
        // full is the dept's full path; the import is expected to match it against
        // hr_dept.fulldeptname.
        string u = U(), full = "总部/人事" + u;
        TestHost.Context("profile/profile/staff_staff_Import.aspx");
        TestHost.Exec(TestHost.Con, "insert into hr_dept (deptname, fulldeptname) values (N'人事" + u + "', N'" + full + "')");
        // The first row names a known full path and a join date and leaves birthday empty; the
        // second row names no such dept and has no dates.
        byte[] x = Excel(true, StaffHeads, Row(StaffHeads, "中文姓名", "张" + u, "员工号", "S" + u, "员工部门", full, "员工状态", "在职", "入职日期", "2024-03-05", "学历", "本科"),
            Row(StaffHeads, "中文姓名", "李" + u, "员工号", "T" + u, "员工部门", "无此部门", "员工状态", "在职"));
        var page = Post(new staff_staff_Import(), "staff_staff_Import.aspx", "", "staff.xlsx", x);
        TestHost.Call(page, "Button1_Click");
        Assert.Contains("操作成功", Written());
        // A matched full path stores the dept's id in deptid and the short deptname in dept.
        Assert.Equal(Q("select id from hr_dept where fulldeptname=N'" + full + "'"), Q("select deptid from hr_profiles where staffcode='S" + u + "'"));
        Assert.Equal("人事" + u, Q("select dept from hr_profiles where staffcode='S" + u + "'"));
        Assert.Equal(new DateTime(2024, 3, 5), Q("select joinin from hr_profiles where staffcode='S" + u + "'"));
        Assert.Equal(DBNull.Value, Q("select birthday from hr_profiles where staffcode='S" + u + "'"));
        // An unmatched dept leaves deptid NULL and keeps the sheet text in dept.
        Assert.Equal(DBNull.Value, Q("select deptid from hr_profiles where staffcode='T" + u + "'"));
        Assert.Equal("无此部门", Q("select dept from hr_profiles where staffcode='T" + u + "'"));
    }

    [Fact]
    public void B2_HistoryImport_FromXls_LinksToStaff_EmptyDates19000101()
    {
        string u = U();
        int sid = Staff("W" + u);
        string[] works = { "员工号", "开始日期", "结束日期", "所在公司", "部门", "上级领导", "职务", "备注" };
        // The end date is the empty cell; unlike the staff import, the history import is expected
        // to store it as 1900-01-01 rather than NULL.
        History("works", "works.xls", Excel(false, works, new[] { "W" + u, "2019-02-01", "", "公司" + u, "研发部", "王总", "工程师", "" }));
        Assert.Contains("操作成功", Written());
        // A staff code that exists is replaced by the numeric staffid and the row marked isfix=1;
        // 所在公司 lands in school and 职务 in majorin.
        Assert.Equal(1, N("select isfix from hr_6 where school=N'公司" + u + "' and types='works' and staffid='" + sid + "'"));
        Assert.Equal(new DateTime(1900, 1, 1), Q("select to1 from hr_6 where school=N'公司" + u + "'"));
        Assert.Equal(new DateTime(2019, 2, 1), Q("select from1 from hr_6 where school=N'公司" + u + "'"));
        Assert.Equal("工程师", Q("select majorin from hr_6 where school=N'公司" + u + "'"));
    }

    [Fact]
    public void UnknownStaffCode_StaysUnlinkedUntilALaterImportLinksIt()
    {
        string u = U();
        // No profile has this code yet.
        History("edu", "edu.xlsx", Excel(true, Edu, new[] { "N" + u, "2001-09-01", "2005-07-01", "学校" + u, "系", "班", "专业", "" }));
        // The unlinked row keeps the code itself in staffid with isfix=0.
        Assert.Equal(1, N("select count(*) from hr_6 where isfix=0 and school=N'学校" + u + "' and staffid='N" + u + "'"));
        int sid = Staff("N" + u);
        // An import of another kind, after the profile exists, is expected to link the earlier edu
        // row too, not only its own jc row.
        History("jc", "jc.xlsx", Excel(true, Jc, new[] { "N" + u, "2020-01-01", "2020-01-01", "嘉奖", "100", "", "奖" + u, "" }));
        Assert.Equal(1, N("select isfix from hr_6 where school=N'学校" + u + "' and staffid='" + sid + "'"));
        Assert.Equal(1, N("select isfix from hr_6 where majorin=N'奖" + u + "' and staffid='" + sid + "' and types='jc'"));
    }

    [Fact]
    public void NonExcelFilesAndNoFile_AreRefused()
    {
        string u = U();
        // A text file, then no file, for each import page; each must be refused with its own
        // message.
        var staff = Post(new staff_staff_Import(), "staff_staff_Import.aspx", "", "staff.txt", Encoding.UTF8.GetBytes("中文姓名\n张" + u));
        TestHost.Call(staff, "Button1_Click");
        Assert.Contains("请选择Excel文件", Written());
        staff = Post(new staff_staff_Import(), "staff_staff_Import.aspx", "", null, null);
        TestHost.Call(staff, "Button1_Click");
        Assert.Contains("请选择文件", Written());
        History("edu", "edu.csv", Encoding.UTF8.GetBytes("员工号,开始日期\nX" + u + ",2001-1-1"));
        Assert.Contains("请选择Excel文件", Written());
        History("edu", null, null);
        Assert.Contains("请选择文件", Written());
        // Neither the staff table nor hr_6 may hold anything from the refused posts.
        Assert.Equal(0, N("select count(*) from hr_profiles where displayname=N'张" + u + "'"));
        Assert.Equal(0, N("select count(*) from hr_6 where staffid='X" + u + "'"));
    }

    /// <summary>
    /// Attaches a page for a plain request (postBack false) or a postback without a body.
    /// </summary>
    static T Page<T>(T page, string aspx, string query, bool postBack) where T : Page
    {
        TestHost.Context("profile/profile/" + aspx, query);
        return TestHost.Attach(page, postBack);
    }

    // the SelectCommand of a page's SqlDataSource, run with the given parameter values
    static DataTable Select(string aspx, params string[] pars)
    {
        string markup = File.ReadAllText(Path.Combine(TestHost.Repo, "003_profileprofile/src/profile", aspx));
        var cmd = new SqlCommand(Regex.Match(markup, "SelectCommand=\"([^\"]*)\"").Groups[1].Value, new SqlConnection(TestHost.Con));
        for (int i = 0; i < pars.Length; i += 2) cmd.Parameters.AddWithValue(pars[i], pars[i + 1]);
        var dt = new DataTable();
        new SqlDataAdapter(cmd).Fill(dt);
        return dt;
    }

    [Fact]
    public void B3_HistoryList_SearchesByKind_ExportsTheSameRowsToExcel()
    {
        string u = U();
        int sid = Staff("L" + u);
        // Two tech rows for one staff member that differ only in school and degree, so a key
        // search can tell them apart.
        TestHost.Exec(TestHost.Con, "insert into hr_6 (staffid, types, from1, to1, school, company, degree, majorin, note, isfix) values ('" + sid + "', 'tech', '2020-01-01', '2021-01-01', N'高工" + u + "', N'工程', N'软件', N'一级', N'', 1);"
            + "insert into hr_6 (staffid, types, from1, to1, school, company, degree, majorin, note, isfix) values ('" + sid + "', 'tech', '2020-01-01', '2021-01-01', N'中工" + u + "', N'工程', N'硬件', N'二级', N'', 1)");
        // The key 硬件 matches only the second row's degree.
        DataTable list = Select("staff_history_list.aspx", "@types", "tech", "@displayname", "L" + u, "@dept", "", "@key", "硬件");
        Assert.Equal(new[] { "中工" + u }, list.Rows.Cast<DataRow>().Select(r => r["school"].ToString()).ToArray());
        // The same staff member with kind edu finds nothing, showing types filters the rows.
        Assert.Equal(0, Select("staff_history_list.aspx", "@types", "edu", "@displayname", "L" + u, "@dept", "", "@key", "").Rows.Count);

        var page = Page(new staff_history_list(), "staff_history_list.aspx", "types=tech", true);
        TestHost.Set(page, "txt_displayname", new TextBox { Text = "L" + u });
        TestHost.Set(page, "txt_dept", new TextBox());
        TestHost.Set(page, "txt_key", new TextBox { Text = "硬件" });
        // Export writes the filtered rows to a file under temp and redirects to it; the redirect's
        // file name is a GUID with .xlsx.
        TestHost.Call(page, "Export");
        string file = HttpContext.Current.Response.RedirectLocation;
        Assert.Matches("temp/[0-9a-f-]{36}\\.xlsx$", file);
        // The file is read back by its name under the profile application's temp folder.
        DataTable back = ExcelHelper.ExcelToTable("~/profile/temp/" + Path.GetFileName(file));
        Assert.Equal(1, back.Rows.Count);
        // school is exported under 技术职称 for the tech kind, and the name column holds the
        // displayname Staff made.
        Assert.Equal("中工" + u, back.Rows[0]["技术职称"]);
        Assert.Equal("员工L" + u, back.Rows[0]["姓名"]);
    }

    [Fact] // jc: the export and the grid's headings name the columns as ImportJc fills them
    public void B3_HistoryList_RewardsAndPenalties_ListedUnderTheImportedHeadings()
    {
        string u = U();
        Staff("J" + u);
        History("jc", "jc.xlsx", Excel(true, Jc, new[] { "J" + u, "2020-01-01", "2020-01-01", "嘉奖", "500", "", "加班", "" }));
        var page = Page(new staff_history_list(), "staff_history_list.aspx", "types=jc", true);
        TestHost.Set(page, "txt_displayname", new TextBox { Text = "J" + u });
        TestHost.Set(page, "txt_dept", new TextBox());
        TestHost.Set(page, "txt_key", new TextBox());
        TestHost.Call(page, "Export");
        DataTable back = ExcelHelper.ExcelToTable("~/profile/temp/" + Path.GetFileName(HttpContext.Current.Response.RedirectLocation));
        // Amount, kind and reason come back under the same headings the jc import sheet used.
        Assert.Equal("嘉奖|500|加班", back.Rows[0]["奖惩类别"] + "|" + back.Rows[0]["奖惩金额"] + "|" + back.Rows[0]["奖惩原因"]);

        // A header row with ten empty cells stands in for the grid's header; RowDataBound is
        // expected to set the texts of cells 5 to 8.
        var header = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
        for (int i = 0; i < 10; i++) header.Cells.Add(new TableCell());
        TestHost.Call(page, "gv_edu_RowDataBound", null, new GridViewRowEventArgs(header));
        Assert.Equal(new[] { "奖惩类别", "奖惩金额", "其他", "奖惩原因" }, header.Cells.Cast<TableCell>().Skip(5).Take(4).Select(c => c.Text).ToArray());
    }

    [Fact]
    public void B4_Learning_DefaultsFromToJanuaryFirst_SearchesByNameCourseAndDates()
    {
        // A first request, not a postback, so Page_Load fills in its defaults.
        var page = Page(new staff_learning(), "staff_learning.aspx", "", false);
        TextBox from = TestHost.Set(page, "txt_from", new TextBox());
        TestHost.Call(page, "Page_Load");
        // txt_from starts at January 1 of the current year.
        Assert.Equal(DateTime.Now.Year + "-01-01", from.Text);
        string u = U();
        int sid = Staff("C" + u);
        // Two sessions of one course, one in each of two years, eight and four hours.
        TestHost.Exec(TestHost.Con, "insert into hr_learning (staffid, coursename, from1, to1, hours) values (" + sid + ", N'安全" + u + "', '2025-03-01', '2025-03-02', 8);"
            + "insert into hr_learning (staffid, coursename, from1, to1, hours) values (" + sid + ", N'安全" + u + "', '2024-03-01', '2024-03-02', 4)");
        // Counts the rows found for a from and to bound; an empty bound is expected to leave that
        // side open.
        Func<string, string, int> n = (f, t) => Select("staff_learning.aspx", "@displayname", "C" + u, "@dept", "", "@coursename", "安全", "@from", f, "@to", t).Rows.Count;
        Assert.Equal(2, n("", ""));
        // A from bound at the start of the later year drops the earlier row, and a to bound at the
        // end of the earlier year drops the later one.
        Assert.Equal(1, n("2025-01-01", ""));
        Assert.Equal(1, n("", "2024-12-31"));
    }

    [Fact]
    public void B5_ExportFields_TicksTheUsedFields_SavesTheChoice()
    {
        // Each test writes its own copy of the used-fields file so saving does not touch the
        // shared one.
        string used = "~/temp/used" + U() + ".xml";
        string usedFile = Path.Combine(TestHost.WebRoot, "temp", Path.GetFileName(used));
        File.WriteAllText(usedFile, File.ReadAllText(Path.Combine(TestHost.Repo, "003_profileprofile/src/app_data/profile_field_used.xml"))
            .Replace("<fields>", "<fields><field><name>gone</name><value>已删字段</value></field>")); // a field no longer in the full list
        Func<bool, staff_export_field> open = pb =>
        {
            var p = Page(new staff_export_field(), "staff_export_field.aspx", "", pb);
            // Both paths are public fields the page reads in Page_Load and btn_update_Click.
            p.xmlpath = "~/profile/app_data/profile_field_all.xml";
            p.xmlused = used;
            return p;
        };
        var page = open(false);
        CheckBoxList cbl = TestHost.Set(page, "cbl_fileds", new CheckBoxList());
        TestHost.Call(page, "Page_Load");
        // Items come from the all-fields file; the stale field must not raise their number.
        Assert.Equal(59, cbl.Items.Count);
        Assert.True(cbl.Items.FindByValue("staffcode").Selected);
        Assert.False(cbl.Items.FindByValue("idcard").Selected);

        // A postback with the same CheckBoxList, whose ticks are changed before the save.
        page = open(true);
        TestHost.Set(page, "cbl_fileds", cbl);
        cbl.Items.FindByValue("staffcode").Selected = false;
        cbl.Items.FindByValue("idcard").Selected = true;
        TestHost.Call(page, "btn_update_Click");
        Assert.Contains("操作成功", Written());
        // A fresh first load reads the saved file: staffcode off, idcard on, and displayname still
        // on because it was left untouched.
        page = open(false);
        cbl = TestHost.Set(page, "cbl_fileds", new CheckBoxList());
        TestHost.Call(page, "Page_Load");
        Assert.False(cbl.Items.FindByValue("staffcode").Selected);
        Assert.True(cbl.Items.FindByValue("idcard").Selected);
        Assert.True(cbl.Items.FindByValue("displayname").Selected);
    }

    static reporting_intro Report()
    {
        // Dropping the cache entry makes Page_Load count again instead of reusing figures from an
        // earlier call.
        HttpRuntime.Cache.Remove("profile_fenxi");
        var page = Page(new reporting_intro(), "reporting_intro.aspx", "", false);
        // Every private field declared on the page, its labels among them, gets a new instance so
        // Page_Load has controls to write to; each field type needs a parameterless constructor.
        foreach (var f in typeof(reporting_intro).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            f.SetValue(page, Activator.CreateInstance(f.FieldType));
        TestHost.Call(page, "Page_Load");
        return page;
    }

    static string L(reporting_intro p, string name)
    {
        // Reads a label's text from the page's private field of that name.
        return ((Label)typeof(reporting_intro).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p)).Text;
    }

    [Fact]
    public void B6_Report_CountsHiresAndLeaversInTheLastFourMonthBuckets()
    {
        string[] names = { "lbl_total", "lbl_joinin", "lbl_leave", "lbl_joinin0", "lbl_joinin1", "lbl_joinin2", "lbl_joinin3", "lbl_leave0", "lbl_leave1", "lbl_leave2", "lbl_leave3" };
        // Counts before and after the inserts; only the differences are checked, so rows from
        // other tests don't matter.
        var before = Report();
        // m is 10:00 on the first day of the current month, so m.AddMonths(-k) falls inside the
        // month k back.
        DateTime m = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddHours(10);
        string u = U();
        // Joiners 0, 1, 2, 2, 3 and 4 months back; leavers 0, 3 and 5 months back.
        int[] join = { 0, 1, 2, 2, 3, 4 }, leave = { 0, 3, 5 };
        foreach (int k in join) Staff("J" + k + U(), ", joinin", ", '" + m.AddMonths(-k).ToString("yyyy-MM-dd HH:mm") + "'");
        // Leavers get status 离职 and no join date, so they add nothing to the total or the join
        // counts.
        foreach (int k in leave) TestHost.Exec(TestHost.Con, "insert into hr_profiles (displayname, staffcode, status, leavedate) values (N'离" + u + "', 'Z" + U() + "', N'离职', '" + m.AddMonths(-k).ToString("yyyy-MM-dd HH:mm") + "')");
        var after = Report();
        int[] d = names.Select(n => int.Parse(L(after, n)) - int.Parse(L(before, n))).ToArray();
        // Buckets 0 to 3 are this month and the three before: joiners give 1, 1, 2, 1 (the one 4
        // months back falls outside) and leavers 1, 0, 0, 1 (5 months back falls outside).
        // lbl_total rises by all six joiners, and the yearly counts take only offsets in m's year.
        Assert.Equal(new[] {
            join.Length, join.Count(k => m.AddMonths(-k).Year == m.Year), leave.Count(k => m.AddMonths(-k).Year == m.Year),
            1, 1, 2, 1, 1, 0, 0, 1 }, d);
        // The fourth bucket's heading names the month three back.
        Assert.Equal(m.AddMonths(-3).ToString("yyyy年MM月"), L(after, "lbl_name3"));
    }
}
