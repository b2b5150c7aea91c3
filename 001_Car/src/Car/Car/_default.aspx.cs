/*
 * Reveals the driver table row on the home page only to users in at least one of the three listed
 * roles; everyone else sees the row as the markup defines it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.Car
{
    public partial class _default : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (UserHelper.IsInAnyRoles("administrators;Admin Operator;Admin Manager"))
            {
                tr_driver.Visible = true;
            }
        }
    }
}
