/*
 * Gathers what booking notifications need: the email address and phone of the administrator who
 * receives them, and an HTML mail body filled from one booking row. The recipient is chosen
 * through default_admin_operator.txt. If the file is empty, the first admin operator found in the
 * database is used; otherwise it is the user with that user name. GetMailContent loads car.htm and
 * replaces each $name$ placeholder with a booking field. It chooses fixed text for an unassigned
 * car and for each of three approval slots according to the slot's uid and status.
 */
using Forms.DAL;
using System;
using System.Data;
using System.IO;
using System.Web;




public class CarSendMail
{
    //获取管理员邮箱（用，链接）
    public static string GetAdminEmail()
    {
        var sb = "";


        // The file text is used exactly as read, without trimming, both for the empty test and as
        // the user name.
        var onlyone = File.ReadAllText(HttpContext.Current.Server.MapPath("~/app_data/default_admin_operator.txt"));
        string selectsql = "";
        if (onlyone == "")
        {
            // TOP 1 after grouping by email yields at most one address, even when several users
            // hold the role.
            selectsql = @"  
select top 1  email from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid where rolename='admin operator' 
group by  email";
        }
        else
        {
            // Single quotes in the name are doubled so the value stays inside the SQL string
            // literal.
            selectsql = " select  email from users_users  where  username='" + onlyone.Replace("'", "''")+"'";
               
        }

        DataSet ds = DBHelper.Instance.ExeDataSet(selectsql);
        //下面遍历出邮箱来

        foreach (DataRow dr in ds.Tables[0].Rows)
        {

            // Every address is followed by a comma, so one match gives "addr," and no match gives
            // an empty string.
            sb += dr["email"] + ",";
        }
        return sb;
    }
    //获取管理员手机（用，链接）
    public static string GetAdminMobile()
    {
        var sb = "";


        // Uses the same recipient rule as GetAdminEmail but reads tel. The trailing comma is later
        // removed by Sms.SendMobile, which strips commas before its length check.
        var onlyone = File.ReadAllText(HttpContext.Current.Server.MapPath("~/app_data/default_admin_operator.txt"));
        string selectsql = "";
        if (onlyone == "")
        {
            selectsql = @"  
select top 1  tel from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid where rolename='admin operator' 
group by  tel";
        }
        else
        {
            selectsql = " select  tel from users_users  where  username='" + onlyone.Replace("'", "''")+"'";
               
        }

        DataSet ds = DBHelper.Instance.ExeDataSet(selectsql);
        //下面遍历出手机号来

        foreach (DataRow dr in ds.Tables[0].Rows)
        {

            sb += dr["tel"] + ",";
        }
        return sb;
    }
    
    /// <summary>
    /// Produces the same URL form as CarHelper.GetFullUrl: scheme, host, any non-default port,
    /// application path, then url.
    /// </summary>
    public static string GetFullUrl(string url)
    {
        var host = "";
        if (HttpContext.Current.Request.Url.IsDefaultPort)
        {
            host = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
        }
        else
        {
            host = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + AppHelper.GetAppPath() + url;

        }

        return host;
    }
    //获取邮件内容
    public static string GetMailContent(int appid)
    {
        //获取当前网站信息
        var url = GetFullUrl("");

        //查询出订单信息     
        DataSet ds = DBHelper.Instance.ExeDataSet("select *  from car_booklists where id=" + appid);


        // Takes the first row; an id with no booking leaves the table empty, and Rows[0] then
        // throws.
        DataRow dr = ds.Tables[0].Rows[0];



        // string.Replace substitutes every occurrence of a placeholder, and any placeholder
        // without a matching step below stays in the text.
        string path = HttpContext.Current.Server.MapPath(@"~/template/car.htm");
        // 打开文件
        string text = File.ReadAllText(path);
        //订单链接
        text = text.Replace("$url$", url);

        text = text.Replace("$id$", appid.ToString());

        //创建时间：
        text = text.Replace("$createdate$", DateTime.Parse(dr["createdate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));

        //用车人：
        text = text.Replace("$contactname$", dr["contactname"].ToString());

        //用车部门：
        text = text.Replace("$contactdept$", dr["contactdept"].ToString());

        //联系人：
        text = text.Replace("$appusername$", dr["appusername"].ToString());


        //联系电话：
        text = text.Replace("$contacttel$", dr["contacttel"].ToString());

        //用车事由：
        text = text.Replace("$reason$", dr["reason"].ToString());

        //开始时间：
        text = text.Replace("$fromdate$", DateTime.Parse(dr["begintime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));

        //结束时间：
        text = text.Replace("$todate$", DateTime.Parse(dr["endtime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));

        //乘车人数：
        text = text.Replace("$numbers$", dr["numbers"].ToString());

        //用车地点：
        text = text.Replace("$from1$", dr["from1"].ToString());

        //目的地：
        text = text.Replace("$to1$", dr["to1"].ToString());

        //经由地：
        text = text.Replace("$from2$", dr["from2"].ToString());

        //返回地：
        text = text.Replace("$to2$", dr["to2"].ToString());

        //用车类型：
        text = text.Replace("$usecartype$", dr["usecartype"].ToString());

        //其它要求：
        text = text.Replace("$specialrequire$", dr["specialrequire"].ToString());


        // A carid of "0" means no car is assigned, so the car and driver placeholders get 未分配 or
        // -- instead of the row's car columns.
        var carid = dr["carid"].ToString();

        //如果未指派车辆
        if (carid == "0")
        {
            text = text.Replace("$carname$", "未分配");
            text = text.Replace("$carcolor$", "--");
            text = text.Replace("$carnum$", "--");
            text = text.Replace("$dusername$", "--");
            text = text.Replace("$dtel$", "--");

        }
        else
        {
            text = text.Replace("$carname$", dr["carname"].ToString());
            text = text.Replace("$carcolor$", dr["carcolor"].ToString());
            text = text.Replace("$carnum$", dr["carnum"].ToString());
            text = text.Replace("$dusername$", dr["dusername"].ToString());
            text = text.Replace("$dtel$", dr["dtel"].ToString());
        }


        //取到流程的三个审批人的状态

        var audit1uid = dr["audit1uid"].ToString();
        // In approval slot 1, uid "0" means no approval is needed. Otherwise status 0 is pending,
        // 1 is approved and -1 is rejected. Any other status matches no branch and leaves the
        // slot's four placeholders untouched.
        var audit1status = dr["audit1status"].ToString();


        //第一审批人处理
        if (audit1uid == "0")
        {
            text = text.Replace("$audit1note$", "无需审批");
            text = text.Replace("$audit1dept$", "");
            text = text.Replace("$audit1name$", "");
            text = text.Replace("$audit1date$", "");
        }
        else
        {

            var ss = "";


            if (audit1status == "0")//未处理
            {
                text = text.Replace("$audit1note$", "等待审批");
                text = text.Replace("$audit1dept$", "");
                text = text.Replace("$audit1name$", "");
                text = text.Replace("$audit1date$", "");
            }

            if (audit1status == "1")//同意
            {
                ss = "";
                // Approval with note x renders as "同意 ， x，"; without a note it renders as "同意 ， ".
                if (dr["audit1note"].ToString() == "")
                {
                    ss = "同意 ， ";
                }
                else
                {
                    ss = "同意 ， " + dr["audit1note"].ToString() + "，";

                }
                text = text.Replace("$audit1note$", ss);
                text = text.Replace("$audit1dept$", dr["audit1dept"].ToString());
                text = text.Replace("$audit1name$", dr["audit1name"].ToString());
                // The approval time is shortened to MM-dd HH:mm, for example 03-05 14:30.
                text = text.Replace("$audit1date$", DateTime.Parse(dr["audit1date"].ToString()).ToString("MM-dd HH:mm"));

            }
            if (audit1status == "-1")//否决
            {
                ss = "";
                if (dr["audit1note"].ToString() == "")
                {
                    ss = "拒绝 ， ";
                }
                else
                {
                    // A rejection note is prefixed with 拒绝原因：, while an empty note leaves just "拒绝
                    // ， ".
                    ss = "拒绝 ， 拒绝原因：" + dr["audit1note"].ToString() + "，";

                }
                text = text.Replace("$audit1note$", ss);
                text = text.Replace("$audit1dept$", dr["audit1dept"].ToString());
                text = text.Replace("$audit1name$", dr["audit1name"].ToString());
                text = text.Replace("$audit1date$", DateTime.Parse(dr["audit1date"].ToString()).ToString("MM-dd HH:mm"));

            }


        }

        //第二审批人
        var audit2uid = dr["audit2uid"].ToString();
        // Slot 2 follows the same uid and status rules as slot 1.
        var audit2status = dr["audit2status"].ToString();

        //第二审批人处理
        if (audit2uid == "0")
        {
            text = text.Replace("$audit2note$", "无需审批");
            text = text.Replace("$audit2dept$", "");
            text = text.Replace("$audit2name$", "");
            text = text.Replace("$audit2date$", "");
        }
        else
        {

            var ss = "";


            if (audit2status == "0")//未处理
            {
                text = text.Replace("$audit2note$", "等待审批");
                text = text.Replace("$audit2dept$", "");
                text = text.Replace("$audit2name$", "");
                text = text.Replace("$audit2date$", "");
            }

            if (audit2status == "1")//同意
            {
                ss = "";
                if (dr["audit2note"].ToString() == "")
                {
                    ss = "同意 ， ";
                }
                else
                {
                    ss = "同意 ， " + dr["audit2note"].ToString() + "，";

                }
                text = text.Replace("$audit2note$", ss);
                text = text.Replace("$audit2dept$", dr["audit2dept"].ToString());
                text = text.Replace("$audit2name$", dr["audit2name"].ToString());
                text = text.Replace("$audit2date$", DateTime.Parse(dr["audit2date"].ToString()).ToString("MM-dd HH:mm"));

            }
            if (audit2status == "-1")//否决
            {
                ss = "";
                if (dr["audit2note"].ToString() == "")
                {
                    ss = "拒绝 ， ";
                }
                else
                {
                    ss = "拒绝 ， 拒绝原因：" + dr["audit2note"].ToString() + "，";

                }
                text = text.Replace("$audit2note$", ss);
                text = text.Replace("$audit2dept$", dr["audit2dept"].ToString());
                text = text.Replace("$audit2name$", dr["audit2name"].ToString());
                text = text.Replace("$audit2date$", DateTime.Parse(dr["audit2date"].ToString()).ToString("MM-dd HH:mm"));

            }


        }
        //第三个审批人

        var audit3uid = dr["audit3uid"].ToString();

        // Slot 3 has no status branch. With a non-zero uid it always renders as approved, using
        // the note or 同意 when the note is empty, and its date must parse.
        if (audit3uid == "0")
        {
            text = text.Replace("$audit3note$", "");
            text = text.Replace("$audit3dept$", "");
            text = text.Replace("$audit3name$", "");
            text = text.Replace("$audit3date$", "");
        }
        else
        {

            //只有同意一种操作
            text = text.Replace("$audit3note$", (dr["audit3note"].ToString() == "" ? "同意" : dr["audit3note"].ToString()) + ",");
            text = text.Replace("$audit3dept$", dr["audit3dept"].ToString());
            text = text.Replace("$audit3name$", dr["audit3name"].ToString());
            text = text.Replace("$audit3date$", DateTime.Parse(dr["audit3date"].ToString()).ToString("MM-dd HH:mm"));



        }


        // The method only builds the text; nothing here sends it.
        return text;




    }
}
