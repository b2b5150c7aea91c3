/*
 * Task list of up to 20 bookings that have audit3status 1, process 1, 3 or 5, and begin within the
 * last ten days or later, latest start first. Drivers not in the roles named in the second check
 * see only bookings assigned to them. isOld gives past rows the gray class.
 */
using System;
using System.Linq;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;


namespace Car.Car
{
    public partial class MyTask : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds on every request, postbacks included.
            this.Bind();
        }



        public void Bind() {
            // Window example: at 08:00 on the 20th, only bookings that begin after 08:00 on the
            // 10th are kept. The date is concatenated in the server's default format.
            string sql = @"
select top 20  id, carname+'('+carnum+')' as name,numbers,utel,from1,to1,reason,begintime ,udept,udisplayname 
from car_booklists where audit3status=1 and process in (1,3, 5)  and begintime>'" + System.DateTime.Now.AddDays(-10) + @"' ";

            // Only drivers are filtered. Non-drivers, and drivers who also pass the second role
            // check, see every matching booking.
            if (UserHelper.IsInAnyRoles( "drivers")) {
                if (!UserHelper.IsInAnyRoles("administrators;admin operator"))
                {
                    sql +=" and duid="+UserHelper.GetUserId;
                }
            }

            sql+="order by begintime desc  ";

          System.Data.DataSet ds=  DBHelper.Instance.ExeDataSet(sql);

          this.rpt_list.DataSource = ds;
          this.rpt_list.DataBind();
                        
        
        }

        public string isOld(object dt) {
            // Returns "gray" once the begin time is now or past, and "" while it is still ahead.
            if (System.DateTime.Now < DateTime.Parse(dt.ToString())) {
                return "";
            }

            return "gray";
        }


    }
}
