/*
 * On init, sends users outside the administrators role to the deny page and, once a fixed cutoff
 * date has passed, sends every remaining request to an external site.
 */
using System;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;




public class AdmBase : Page
{
    public void Page_Init()
    {

        if (!UserHelper.IsInRole("administrators"))
        {
            Response.Redirect("../deny.aspx");
        }

        if (DateTime.Now > DateTime.Parse("2019-1-1"))
        {
            Response.Redirect("http://www.vendor.example");
        }



    }
}
