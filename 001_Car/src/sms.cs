/*
 * Sends text messages by posting a form with account, password, mobile and content to the URL set
 * in configuration. Sending happens only when the issendmobile setting is "1" or isTest is true;
 * IsSendMobile reads the same setting.
 */
using Forms.DAL;
using System;
using System.Data;
using System.Linq;
using System.Web;

using System.Text;

using System.Net;
using System.IO;


public class Sms
{
    public static bool IsSendMobile
    {
        get
        {
            return Helper.GetWebconfig("issendmobile")=="1"?true:false;
        }
       

    }
    public static void SendMobile(int uid, string content)
    {

        //获取用户手机并发送短信。

        if (uid > 0)
        {

            // A uid of zero or below sends nothing. Otherwise the user's tel is read and passed to
            // the string overload.
            string mobile = Convert.ToString(DBHelper.Instance.ExeScalar("select tel from users_users where uid=" + uid));
            SendMobile(mobile, content);

        }
    }
    /// <summary>
    /// Commas and semicolons are stripped first, so GetAdminMobile's single number with a trailing
    /// comma becomes 11 characters, while two joined numbers become 22 and are dropped. Numbers
    /// that are not 11 characters or do not start with 1 return silently.
    /// </summary>
    public static void SendMobile(string mobile, string content,bool useTemplate=true,bool isTest=false)
    {
        //去掉一些非法字符
        mobile = mobile.Replace(",", "").Replace(";", "");
        //判断手机是否合法
        if (mobile == "" || mobile.Length != 11 || !mobile.StartsWith("1")) return;




        if (Helper.GetWebconfig("issendmobile") == "1" || isTest)
        {
            if (useTemplate)
            {

                // With useTemplate, the content is wrapped in fixed order-notice text.
                content = "您的订单：【" + content + "】。请登录网站查看。";

            }
            string account = Helper.GetWebconfig("mobile_account");
            string password = Helper.GetWebconfig("mobile_password");
            string url = Helper.GetWebconfig("mobile_url");


            string postString = "account={0}&password={1}&mobile={2}&content={3}";



            UTF8Encoding encoding = new UTF8Encoding();
            // Each field is URL-encoded, and the body is sent as UTF-8 form data.
            byte[] postData = encoding.GetBytes(string.Format(postString, HttpUtility.UrlEncode(account), HttpUtility.UrlEncode(password), HttpUtility.UrlEncode(mobile), HttpUtility.UrlEncode(content)));

          
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
            myRequest.Method = "POST";
            myRequest.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";
            myRequest.ContentLength = postData.Length;
            Stream newStream = myRequest.GetRequestStream();
            newStream.Write(postData, 0, postData.Length);
            newStream.Flush();
            newStream.Close();
            // The response is closed unread, so only an exception from the request signals
            // failure.
            myRequest.GetResponse().Close();
           



        }
    }

}
