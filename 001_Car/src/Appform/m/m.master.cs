/*
 * Guards every page that uses this master page. Once the clock passes a hard-coded cutoff, each
 * request is redirected to an external site. Otherwise, a request whose user id is not positive is
 * sent to login.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace Appform.m
{
    public class m : System.Web.UI.MasterPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
        protected void Page_Load(object sender, EventArgs e)
        {

            if(DateTime.Now>DateTime.Parse("2018-10-8"))
            {
                Response.Redirect("http://www.vendor.example");
            }
           

            if (UserHelper.GetUserId <= 0)
            {
                Response.Redirect("login.aspx");
            }
        }
    }
}
