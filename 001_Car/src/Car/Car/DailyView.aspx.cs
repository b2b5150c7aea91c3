/*
 * Shows car bookings in a DayPilot scheduler, with one row per car, next to a DayPilot navigator.
 * On the first GET it sets business hours and adds every car as a scheduler resource. It then
 * queries bookings from the scheduler's start date, keeps the table in Session["Day"] and binds
 * both controls to it. Client "refresh" and "navigate" commands query again, rebind both controls
 * and push the result with Update(). A change in the navigator's visible range rebinds only the
 * navigator.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using DayPilot.Web.Ui.Events.Scheduler;
using DayPilot.Web.Ui.Enums;
namespace Car.Car
{
    public partial class DailyView : System.Web.UI.Page 
    {
      

        /// <summary>
        /// Within one request it refers to the same DataTable that is stored in Session["Day"].
        /// Page instances are created per request, so it holds nothing between postbacks.
        /// </summary>
        private DataTable table;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setting the page culture to zh-cn makes the controls format dates and day names for
            // Chinese.
            Culture = "zh-cn";

            // Only the first load sets up resources and data; later requests are handled by the
            // command and range-change handlers.
            if (!IsPostBack)
            {	
                // Business hours are set before the first bind so the initial render already uses
                // them.
                InitView(System.DateTime.Today);

                // The resources must exist before the scheduler is bound so that the bookings have
                // car rows to appear in.
                loadResources();

                // The query window is the scheduler's current StartDate plus its Days count.
                Session["Day"] = GetData(DayPilotScheduler1.StartDate, DayPilotScheduler1.Days);
                table = (DataTable)Session["Day"];
                
                DayPilotNavigator1.WeekStarts = DayPilot.Web.Ui.Enums.WeekStartsEnum.Monday;

                DayPilotNavigator1.DataSource = Session["Day"];
                DayPilotScheduler1.DataSource = Session["Day"];

                DayPilotNavigator1.DataBind();
                DayPilotScheduler1.DataBind();
                
            }
        }

        /// <summary>
        /// This overload takes plain EventArgs and rebinds the navigator without querying again.
        /// The overload taking VisibleRangeChangedEventArgs does query the new range.
        /// </summary>
        protected void DayPilotNavigator1_VisibleRangeChanged(object sender, EventArgs e)
        {
            DayPilotNavigator1.DataBind();
        }
        //日视图的查看
        private DataTable GetData(DateTime start, int days)
        {
            // The date is formatted as "yyyy-MM-dd HH:mm:ss" so it can be embedded as a SQL date
            // literal.
            string querystart = start.ToString("yyyy-MM-dd HH:mm:ss");
            string queryend = start.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss");

            string sql = "";

            // Returns bookings that begin at or after the start, excluding process 2 and process
            // 4, which are the values the cancel page writes. The reason column is aliased as
            // title so it serves as the event text.
            sql = " select    reason AS title, carid , id  ,begintime, endtime   from car_booklists  WHERE   begintime>='" + querystart + "' and process<>'2' and process<>'4'    ";

            // Only the first table of the returned DataSet is used.
            return DBHelper.Instance.ExeDataSet(sql).Tables[0];

        }

        private void loadResources()
        {
            // Each car row becomes one scheduler resource, with its name as the label and its id,
            // as text, as the key.
            DataTable dt = DBHelper.Instance.ExeDataSet(" select id,carname from car_lists ").Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
               
                // The direct string cast throws if carname is DBNull.
                string text = (string)dr["carname"];
                string resourceid = dr["id"].ToString();
                DayPilotScheduler1.Resources.Add(text, resourceid);
            }
        }

        /// <summary>
        /// The day count comes from the navigator's visible range; a 42-day range gives 42. GetData
        /// still filters only on the lower bound.
        /// </summary>
        protected void DayPilotNavigator1_VisibleRangeChanged(object sender, DayPilot.Web.Ui.Events.Navigator.VisibleRangeChangedEventArgs e)
        {
            DayPilotNavigator1.DataSource = GetData(e.Start, (e.End - e.Start).Days);
            DayPilotNavigator1.DataBind();
        }

        /// <summary>
        /// Both branches currently apply the same settings, so every date shows business hours 7 to
        /// 20, with non-business hours still displayed.
        /// </summary>
        public void InitView(DateTime dt)
         {
            

            if (dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Saturday)
            {
                DayPilotScheduler1.BusinessBeginsHour = 7;
                DayPilotScheduler1.BusinessEndsHour = 20;
                DayPilotScheduler1.ShowNonBusiness = true;
              
            }
            else
            {
                DayPilotScheduler1.BusinessBeginsHour = 7;
                DayPilotScheduler1.BusinessEndsHour = 20;
                DayPilotScheduler1.ShowNonBusiness = true;
               
            }
            

         }

        protected void DayPilotCalendar1_Command(object sender, DayPilot.Web.Ui.Events.CommandEventArgs e)
        {
            switch (e.Command)
            {
                // Reloads from the scheduler's current StartDate and Days. Update() then sends the
                // rebound data back to the client in the callback.
                case "refresh":
                    Session["Day"] = GetData(DayPilotScheduler1.StartDate, DayPilotScheduler1.Days);
                    table = (DataTable)Session["Day"];
                    
                    DayPilotNavigator1.DataSource = Session["Day"];
                    DayPilotScheduler1.DataSource = Session["Day"];
                    DayPilotNavigator1.DataBind();
                    DayPilotScheduler1.DataBind();

                    DayPilotScheduler1.Update();
                    break;

                case "navigate":
                    // The client sends the new start date in e.Data["start"], and it is cast
                    // straight to DateTime.
                    DateTime dt = (DateTime)e.Data["start"];
                    InitView(dt);
                    // The query uses the date from the request explicitly because StartDate has
                    // not been moved yet at this point.
                    Session["Day"] = GetData((DateTime)e.Data["start"], DayPilotScheduler1.Days);
                    
                    
                    // StartDate is moved after the query, so the scheduler and the data now cover
                    // the same window.
                    DayPilotScheduler1.StartDate = dt;
                    DayPilotNavigator1.DataSource = Session["Day"];
                    DayPilotScheduler1.DataSource = Session["Day"];
                    DayPilotNavigator1.DataBind();
                    DayPilotScheduler1.DataBind();
                    DayPilotScheduler1.Update();
                    break;
                // Unknown commands are ignored, and nothing is re-rendered.
                default:
                    break;
            }
        }
    }
}
