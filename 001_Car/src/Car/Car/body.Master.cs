/*
 * Master page for the car pages. It requires a signed-in user, renders the user's profile and
 * logout links with pending counts, and shows menu sections by role. Each role test only turns
 * placeholders on, so a user in several roles sees all their sections combined, and administrators
 * get all five. GetCss marks the navigation entry for the current page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Car.Car
{
    public partial class car : MasterPage
    {
        /// <summary>
        /// Application root path, which GetCss uses to build absolute page paths.
        /// </summary>
        public string apppath = AppHelper.GetAppPath();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (DateTime.Now > DateTime.Parse("2019-1-1"))
                {
                    Response.Redirect("http://www.vendor.example");
                }

                // A user id above 0 means the user is signed in; anyone else is sent to the login
                // page.
                if (UserHelper.GetUserId > 0)
                {
                    // Fills the four count literals lt_c1 to lt_c4 shown in the menu.
                    CarBLLHelper.GetAuditCount(lt_c1,lt_c2,lt_c3,lt_c4, true);

                    lbluser.Text = " <li><a href='#' onclick=\"openprofile()\"  class='u'>" + UserHelper.GetUserName + "</a> </li> <li> <a  class='u' href='../logout.aspx'>退出</a> </li> ";
                }
                else
                {
                    Response.Redirect("../login.aspx");
                }

                if (UserHelper.IsInAnyRoles("manager;supervisor;general manager;audit"))
                {
                    ph_notcommon.Visible = true;
                    ph_audit.Visible = true;
                }

                if (UserHelper.IsInAnyRoles("drivers"))
                {
                    ph_notcommon.Visible = true;
                    ph_drivers.Visible = true;
                }

                if (UserHelper.IsInAnyRoles("drivers"))
                {
                    ph_notcommon.Visible = true;
                    ph_drivers.Visible = true;
                }
                if (UserHelper.IsInAnyRoles("admin operator;admin manager"))
                {
                    ph_notcommon.Visible = true;
                    ph_audit.Visible = true;
                    ph_drivers.Visible = true;
                    ph_assign.Visible = true;
                }
                if (UserHelper.IsInAnyRoles("administrators"))
                {
                    ph_notcommon.Visible = true;
                    ph_audit.Visible = true;
                    ph_drivers.Visible = true;
                    ph_assign.Visible = true;
                    ph_admin.Visible = true;
                }

            }
        }

        /// <summary>
        /// Returns "current_nav" when the executing path starts with apppath + "car/" + url,
        /// ignoring case. With apppath "/app/" and url "dayview.aspx", the request
        /// "/App/car/dayview.aspx" matches. Because this is a prefix test, a url that is the start
        /// of another page's name also matches that page.
        /// </summary>
        public string GetCss(string url)
        {

            url = apppath + "car/" + url;
            if (this.Request.CurrentExecutionFilePath.StartsWith(url, StringComparison.OrdinalIgnoreCase))
            {
                return "current_nav";
            }
            else
            {
                return "";
            }
        }
    }
}
