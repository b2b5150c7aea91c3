/*
 * Handles login by one of two paths chosen by Helper.IsUseAd. In directory mode, ADHelper checks
 * the credentials and UsersHelper.LoginAd then maps the account name to a local user id. In form
 * mode, UsersHelper.Login checks the credentials against local data. On success both paths
 * redirect through FormsAuthentication.GetRedirectUrl, and on failure both report a message
 * through Helper.Result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Car.Car
{
    public class Login : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txt_username;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.TextBox txt_pwd;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected System.Web.UI.WebControls.Button Button1;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Abandons any earlier session before authenticating, so state left from a previous
            // user does not carry into the new login.
            Session.Abandon();
            if (Helper.IsUseAd)
            {
                bool isAuth = ADHelper.LoginByAccount(txt_username.Text, txt_pwd.Text);
                // The message reports that login failed.
                if (!isAuth) { Helper.Result(this, "登录失败"); }
                else
                {
                    int userid = UsersHelper.LoginAd(txt_username.Text);
                    Response.Redirect(FormsAuthentication.GetRedirectUrl(userid.ToString(), true));
                    
                }
            }
            else
            {
                LoginForm();
            }
        }

        public void LoginForm()
        {
            // UsersHelper.Login returns the user id, and any value of zero or below counts as a
            // wrong username or password.
            int userid = UsersHelper.Login(txt_username.Text, txt_pwd.Text);
            if (userid > 0)
            {
                Response.Redirect(FormsAuthentication.GetRedirectUrl(userid.ToString(), true));
            }
            else
            {
                Helper.Result(this, "用户名或者密码错误");
            }
        }
    }
}
