/*
 * Recovers a password by SMS in two steps. The user first requests a random code sent to their
 * registered mobile, then enters it to reach chagepwd.aspx. The code and the matching uid live
 * only in session. Page_Load clears them on first load, and each new request or failed check
 * clears them again, so a code allows one attempt.
 */
using Forms.DAL;
using Forms.Logic;
using System;
using System.Data.SqlClient;
using System.Linq;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Worklog
{
    public partial class getpassword : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Session["code"] = null;
                Session["uid"] = null;

            }
        }

        //获取验证码，并绑定是否存在

        protected void txt_getcode_Click(object sender, EventArgs e)
        {
            Session["code"] = null;
            Session["uid"] = null;
            string mobile = txt_mobile.Text;

            // Only the length is checked; the text need not be digits.
            if (mobile.Length != 11)
            {
                Helper.Result(this, "手机号码必须是11位");

            }
            else
            {


                int uid = 0;

                string sql = "select uid,username,displayname from users_users where tel='" + mobile.Replace("'", "''") + "'";
                SqlDataReader userDataReader = DBHelper.Instance.ExeDataReader(sql);
                // Read is called before HasRows. If several users share the number, the first
                // row's uid is used; if there is no row, uid stays 0.
                userDataReader.Read();
                if (userDataReader.HasRows)
                {
                    uid = int.Parse(userDataReader["uid"].ToString());
                }
                userDataReader.Close();

                string code = Helper.GetRand(6);
                if (uid == 0)
                {
                    Helper.Result(this, "手机号不存在");

                }

                else
                {
                    // This overload wraps the code in the order template and sends only when
                    // issendmobile is "1", yet the code is stored in session either way.
                    Sms.SendMobile(txt_mobile.Text, "验证码：" + code);
                    Session["code"] = code;
                    Session["uid"] = uid;



                    Helper.Result(this, "您的验证码已经发送");

                }


            }


        }

        //判断验证码是否正确
        protected void btn_getpassword_Click(object sender, EventArgs e)
        {
            //如果session为null,
            if (Session["code"] == null || Session["uid"] == null)
            {
                Helper.Result(this, "验证码失效，请重新获取");

            }
            else
            {
                //判断
                if (txt_code.Text == Session["code"].ToString())
                {
                    // The verified code is kept as checkcode, and uid stays in session across the
                    // redirect.
                    Session["checkcode"] = txt_code.Text;

                    Response.Redirect("chagepwd.aspx");

                }
                else
                {
                    // A wrong code clears both values, so the user must request a new one.
                    Session["code"] = null;
                    Session["uid"] = null;
                    Helper.Result(this, "验证码错误");

                }



            }
        }
    }
}
