/*
 * Answers whether a car is free for a requested time span by writing a plain-text "1" (free) or
 * "0" (not free). It reads carid, start and end from the request and fetches the car's calendar
 * through MOService. In "edit" mode it also reads the booking's current span (ostart, oend) and
 * checks with IsRoomFree. Otherwise it checks the new span alone with ValidDateIsOk.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Car.BLL;
using System.Data.SqlClient;
using System.Data;
namespace Book.Book
{
    public partial class IsFree : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/plain";

            // int.Parse and DateTime.Parse throw on a missing or malformed value, so a bad request
            // ends in an error rather than a "0" or "1" reply.
            int carid = int.Parse(Request["carid"]);
            DateTime start = DateTime.Parse(Request["start"]);
            DateTime end = DateTime.Parse(Request["end"]);



            // Any other value of mod, or no mod at all, takes the new-booking branch below.
            if (Request["mod"] == "edit")
            {
                DateTime ostart=DateTime.Parse(Request["ostart"]);
                DateTime oend = DateTime.Parse(Request["oend"]);

                // The calendar lookup starts one day before the requested start, e.g. a start at
                // 09:00 looks up from 09:00 on the previous day.
                DataTable dt = MOService.GetOutlookCalendar(carid, start.AddDays(-1));

                if (!MOService.IsRoomFree(ostart, oend,start, end, dt))
                {
                    Response.Write("0");
                }
                else
                {
                    Response.Write("1");
                }
            }
            else
            {

                // The new-booking branch looks back two days instead of the one day used in edit
                // mode.
                DataTable dt = MOService.GetOutlookCalendar(carid, start.AddDays(-2));

                if (!MOService.ValidDateIsOk(start, end, dt))
                {
                    Response.Write("0");
                }
                else
                {
                    Response.Write("1");
                }
            }


           

        }
    }
}
