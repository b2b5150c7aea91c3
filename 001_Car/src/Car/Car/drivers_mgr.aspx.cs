/*
 * Both handlers are empty, so the driver list grid works only through its GridView and
 * SqlDataSource settings.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.Car
{
    public partial class Drivers_Mgr : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void GridView1_Sorting(object sender, GridViewSortEventArgs e)
        {

        }
    }
}
