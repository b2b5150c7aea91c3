/*
 * Master page load for the admin area. Non-administrators are sent to the deny page. After a fixed
 * cutoff date everyone else is sent to an external site. Otherwise the page title is shown in the
 * header label.
 */
using System;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace Vote.Admin
{
    public partial class Admin : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!UserHelper.IsInRole("administrators"))
            {
                this.Response.Redirect("../deny.aspx");
            }

            // Only administrators reach this check, because the first redirect ends the response.
            if (DateTime.Now > DateTime.Parse("2019-1-1"))
            {
                Response.Redirect("http://www.vendor.example");
            }
            // Runs only when neither redirect fired, and copies the content page's Title into the
            // header label.
            lbl_current_page_name.Text = this.Page.Title;




        }

    }
}
