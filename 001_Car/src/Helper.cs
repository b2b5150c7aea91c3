/*
 * Shared helpers for the web app. They cover appSettings and connection strings plus rewriting
 * web.config, and a ten-minute cache of query results. They also write alert scripts to the
 * response, send SMTP mail configured from appSettings, and provide small formatters for e-mail
 * lists, id lists, time lists, MD5 hex, digit strings and key/value XML tables.
 */
using System;
using System.Configuration;
using System.Data;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

/// <summary>
/// 公共方法：配置、提示、邮件、缓存
/// </summary>
public class Helper
{
    public static string GetWebconfig(string key)
    {
        // A missing key gives null, which callers replace with ?? defaults.
        return ConfigurationManager.AppSettings[key];
    }

    public static void UpdateWebconfig(string key, string value)
    {
        string file = HttpContext.Current.Server.MapPath("~/web.config");
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        XmlElement settings = doc["configuration"]["appSettings"];
        XmlElement node = settings.SelectSingleNode("add[@key='" + key + "']") as XmlElement;
        // A missing key is appended as a new add element; an existing one just gets its value
        // overwritten. Saving web.config makes ASP.NET restart the application.
        if (node == null)
        {
            node = doc.CreateElement("add");
            node.SetAttribute("key", key);
            settings.AppendChild(node);
        }
        node.SetAttribute("value", value);
        doc.Save(file);
    }

    public static string GetCon()
    {
        return GetCon("connectionString");
    }

    public static string GetCon(string name)
    {
        // An unknown name gives a null entry, so reading ConnectionString throws
        // NullReferenceException.
        return ConfigurationManager.ConnectionStrings[name].ConnectionString;
    }

    public static object GetCache(string key, string sql)
    {
        object obj = HttpRuntime.Cache[key];
        if (obj == null)
        {
            obj = DBHelper.Instance.ExeDataSet(sql);
            // Absolute expiry ten minutes after loading; later reads do not extend it, and every
            // request gets the same DataSet object.
            HttpRuntime.Cache.Insert(key, obj, null, DateTime.Now.AddMinutes(10), System.Web.Caching.Cache.NoSlidingExpiration);
        }
        return obj;
    }

    // 提示信息（及跳转）以脚本写到页面
    public static void Result(Page page, string msg)
    {
        // JavaScriptStringEncode escapes quotes and backslashes, so a message such as It's stays
        // inside the string literal.
        Script(page, "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');");
    }

    public static void Result(Page page, string msg, string url)
    {
        Script(page, "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';");
    }

    public static void ResultRefresh(Page page, string msg)
    {
        Script(page, "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');location.href=location.href;");
    }

    static void Script(Page page, string script)
    {
        page.Response.Write("<script type=\"text/javascript\">" + script + "</script>");
    }

    public static bool IsSendmail
    {
        get { return GetWebconfig("issendmail") == "1"; }
    }

    public static bool IsUseAd
    {
        get { return GetWebconfig("isusead") == "1"; }
    }

    public static void Sendmail(string to, string subject, string body)
    {
        to = FormatEmail(to);
        // Nothing is sent when no address survives FormatEmail, e.g. for null or "" input.
        if (to == "") return;
        MailMessage mail = new MailMessage();
        mail.From = new MailAddress(GetWebconfig("mail_from"));
        mail.To.Add(to);
        mail.Subject = subject;
        mail.Body = body;
        mail.IsBodyHtml = true;
        mail.BodyEncoding = Encoding.UTF8;
        mail.SubjectEncoding = Encoding.UTF8;
        // A missing mail_port means 25; a non-numeric value makes int.Parse throw before anything
        // is sent.
        SmtpClient client = new SmtpClient(GetWebconfig("mail_server"), int.Parse(GetWebconfig("mail_port") ?? "25"));
        // Credentials are set only when mail_username is non-empty.
        if (!string.IsNullOrEmpty(GetWebconfig("mail_username")))
        {
            client.Credentials = new System.Net.NetworkCredential(GetWebconfig("mail_username"), GetWebconfig("mail_password"));
        }
        client.Send(mail);
    }

    // 分号、逗号分隔的邮件地址整理为逗号分隔，去掉空项和重复项
    public static string FormatEmail(string emails)
    {
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        foreach (string s in (emails ?? "").Split(new char[] { ';', ',', '；', '，', ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (s.Contains("@") && !list.Contains(s.Trim())) list.Add(s.Trim());
        }
        return string.Join(",", list.ToArray());
    }

    // 逗号分隔的数字，非数字项记为0
    public static string FormatIds(string ids)
    {
        string[] arr = (ids ?? "").Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            decimal d;
            // Parsing uses the current culture. " 3, x,4.50" gives "3,0,4.50", since decimal keeps
            // its scale; null or "" gives "0" because splitting "" yields one empty item.
            arr[i] = decimal.TryParse(arr[i].Trim(), out d) ? d.ToString() : "0";
        }
        return string.Join(",", arr);
    }

    // 半小时间隔的时间下拉框
    public static void FillTimes(DropDownList ddl)
    {
        ddl.Items.Clear();
        // Gives 48 items, 00:00 through 23:30.
        for (int h = 0; h < 24; h++)
        {
            ddl.Items.Add(h.ToString("00") + ":00");
            ddl.Items.Add(h.ToString("00") + ":30");
        }
    }

    /// <summary>
    /// Unsalted MD5 as 32 uppercase hex characters; null hashes like "". UsersHelper stores and
    /// compares passwords in this form.
    /// </summary>
    public static string Encrypt(string pwd)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(pwd ?? ""));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }
    }

    static readonly Random rand = new Random();
    public static string GetRand(int len)
    {
        StringBuilder sb = new StringBuilder();
        // Random is not thread-safe, so the shared instance is locked. A len of zero or less
        // returns "".
        lock (rand)
        {
            for (int i = 0; i < len; i++) sb.Append(rand.Next(10));
        }
        return sb.ToString();
    }

    // 读取 app_data 下的 xml 配置为表
    public static DataTable ReadConfigXml(string path)
    {
        DataSet ds = new DataSet();
        ds.ReadXml(HttpContext.Current.Server.MapPath(path));
        // ReadXml infers the schema, and only the first table is returned.
        return ds.Tables[0];
    }

    public static object ReadConfigValue(DataTable dt, string key)
    {
        foreach (DataRow dr in dt.Rows)
        {
            if (dr["key"].ToString() == key) return dr["value"];
        }
        // A missing key gives "" rather than null. Rows must have key and value columns, or the
        // indexer throws.
        return "";
    }
}
