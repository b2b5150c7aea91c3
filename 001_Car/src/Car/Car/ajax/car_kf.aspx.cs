/*
 * Deletes the drivers_kf row whose id is given, but only when the signed-in user id is above 0;
 * otherwise nothing is deleted.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Car.Car.ajax
{
    public partial class car_kf : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (UserHelper.GetUserId > 0)
            {
                string id = Request["id"];

                DBHelper.Instance.ExeNonquery(" delete from drivers_kf where id=@id", new SqlParameter[] { new SqlParameter("@id", id) });

            }

        }
    }
}
