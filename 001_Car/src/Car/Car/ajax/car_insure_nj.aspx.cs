/*
 * Deletes one insurance or inspection record by id for any signed-in user. A type of "insure"
 * targets car_insure, while any other type, including none, targets car_check.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Car.Car.ajax
{
    public partial class car_insure_nj : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Requests whose user id is 0 or below delete nothing.
            if (UserHelper.GetUserId > 0)
            {
                string id = Request["id"];
                var type = Request["type"];

                if (type == "insure")
                {
                    // The id is passed as a parameter, so a missing id matches no row.
                    DBHelper.Instance.ExeNonquery(" delete from car_insure where id=@id", new SqlParameter[] { new SqlParameter("@id", id) });
                }
                else
                {
                    DBHelper.Instance.ExeNonquery(" delete from car_check where id=@id", new SqlParameter[] { new SqlParameter("@id", id) });
                }
            }

        }
    }
}
