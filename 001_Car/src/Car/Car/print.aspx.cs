/*
 * Fills a printable trip form for the booking given by the query-string id. Bookings without an
 * assigned car (carid 0) or cancelled ones (carid -1) are refused with a message and sent to
 * default.aspx. Otherwise it shows the contact, date, departure and return times, destination,
 * reason, driver, passenger count, the three approval notes, the car number and the print time.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Car.Car
{
    public partial class Print : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A non-numeric id makes int.Parse throw, and an unknown id makes Rows[0] throw.
            DataTable dt = DBHelper.Instance.ExeDataSet(" select * from car_booklists where id=" + int.Parse(Request.QueryString["id"])).Tables[0];

            DataRow dr = dt.Rows[0];


            if (int.Parse(dr["carid"].ToString()) <= 0)
            {
                Helper.Result(this, "审批正在进行或者已经取消，暂时无法打印","default.aspx");
            }
            else
            {
                displayname.Text = HttpUtility.HtmlEncode(dr["contactname"].ToString());
                dept.Text = HttpUtility.HtmlEncode(dr["contactdept"].ToString());
                date.Text = DateTime.Parse(dr["begintime"].ToString()).ToString("yyyy-MM-dd");
                // The "to" field holds the departure time and "back" holds the end time, both from
                // the booking as "HH:mm".
                to.Text = DateTime.Parse(dr["begintime"].ToString()).ToString("HH:mm");
                back.Text = DateTime.Parse(dr["endtime"].ToString()).ToString("HH:mm");
                address.Text = HttpUtility.HtmlEncode(dr["to1"].ToString());
                reason.Text = HttpUtility.HtmlEncode(dr["reason"].ToString());
                driver.Text = HttpUtility.HtmlEncode(dr["dusername"].ToString());
                num.Text = HttpUtility.HtmlEncode(dr["numbers"].ToString());

                // An empty note prints as "同意" before the approver's name, e.g. note "" and name X
                // give "同意/X".
                note1.Text = HttpUtility.HtmlEncode((dr["audit1note"].ToString() == "" ? "同意" : dr["audit1note"].ToString())+"/"+ dr["audit1name"].ToString());
                note2.Text = HttpUtility.HtmlEncode((dr["audit2note"].ToString() == "" ? "同意" : dr["audit2note"].ToString()) + "/" + dr["audit2name"].ToString());
                note3.Text = HttpUtility.HtmlEncode((dr["audit3note"].ToString() == "" ? "同意" : dr["audit3note"].ToString()) + "/" + dr["audit3name"].ToString());

                carnum.Text = HttpUtility.HtmlEncode(dr["carnum"].ToString());

                // The print timestamp is the server time at render.
                lbl_print1.Text=DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                ltl_id1.Text = HttpUtility.HtmlEncode(Request.QueryString["id"]);
            }
        }

       
    }
}
