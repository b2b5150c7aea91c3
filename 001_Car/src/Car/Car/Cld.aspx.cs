/*
 * Shows a calendar of bookings for one car or one driver, starting on a chosen day. The radio list
 * decides whether the list box holds cars or drivers. BindCat fills that list, and GetData loads
 * the selected entry's bookings into the calendar. Every change of mode, entry or day leads to the
 * same sequence: rebind the list if the mode changed, select its first entry, then call GetData.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Events;
using DayPilot.Web.Ui;

namespace Car.Car
{
    public partial class Cld : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first load, because rebinding on a postback would reset the
            // list and the user's selection every time.
            if (!this.Page.IsPostBack)
            {

                this.txt_day.Text = DateTime.Now.ToString("yyyy-MM-dd");
                this.BindCat();
                // Selecting the first entry lets GetData show a calendar straight away; when the
                // list is empty, GetData runs no query.
                if (lb_cat.Items.Count > 0)
                {
                    lb_cat.SelectedIndex = 0;
                }

                GetData();


            }
        }

 
        public void BindCat()
        {
            string StrSql = "";

            // Clearing first stops entries of the previous mode from staying in the list; if the
            // selected mode matches neither value checked below, the list stays empty.
            this.lb_cat.Items.Clear();

            DataSet ds;
            if (this.rbl_types.SelectedItem.Value == "car")
            {
                // The display text joins name, plate and seat count, while the id column becomes
                // the item value that GetData later parses with int.Parse.
                StrSql = " select id, carname+'('+carnum+' '+num+'人)' name  from car_lists where  status='在用'";
                StrSql +=" order by carname asc  ";

                ds = DBHelper.Instance.ExeDataSet(StrSql);

                this.lb_cat.DataSource = ds;
                this.lb_cat.DataValueField = "id";
                this.lb_cat.DataTextField = "name";
                this.lb_cat.DataBind();

            }
            if (this.rbl_types.SelectedItem.Value == "driver")
            {
                // Drivers are users joined to their role rows; the user id becomes the item value,
                // which GetData matches against the booking's duid column.
                StrSql = " select users_users.uid id, displayname+'('+tel+')' as name from users_users inner " + 
                " join\r\n users_usersinroles on users_users.uid=users_usersinroles.uid" + 
                " where rolename='Drivers'\r\n" + 
                " order by displayname asc  ";

                ds = DBHelper.Instance.ExeDataSet(StrSql);

                this.lb_cat.DataSource = ds;
                this.lb_cat.DataValueField = "id";
                this.lb_cat.DataTextField = "name";
                this.lb_cat.DataBind();
            }



        }

        public void GetData()
        {
            string strSql;
            DataSet ds;

            // Both radio list and list box must have a selected item; with an empty list box no
            // query runs and the calendar keeps whatever it showed before.
            if (this.lb_cat.Items.Count > 0)
            {
                if (this.rbl_types.SelectedItem.Value == "car")
                {
                    this.cal.StartDate = DateTime.Parse(this.txt_day.Text);
                    // For start day D, parsed as midnight, the window keeps bookings beginning
                    // from D 00:00 through D+8 00:00 inclusive, and only those with process 1, 3
                    // or 5; a malformed day text makes DateTime.Parse throw.
                    strSql = " select id, begintime, endtime, udept+ udisplayname+reason as reason from car_booklists where carid=" +
                              int.Parse(this.lb_cat.SelectedItem.Value) +
                        " and begintime>='" +
                        DateTime.Parse(this.txt_day.Text).ToString("yyyy-MM-dd") + "' and begintime<='" +
                        DateTime.Parse(this.txt_day.Text).AddDays(8) + "'   and process in (1,3,5) ";
                    ds = DBHelper.Instance.ExeDataSet(strSql);

                    this.cal.DataSource = ds;
                    this.cal.DataBind();
                }
                if (this.rbl_types.SelectedItem.Value == "driver")
                {
                    this.cal.StartDate = DateTime.Parse(this.txt_day.Text);
                    // Same query as for cars, but keyed by the booking's duid instead of carid.
                    strSql = " select id, begintime, endtime, udept+ udisplayname+reason as reason from car_booklists where duid="+ 
                        int.Parse(this.lb_cat.SelectedItem.Value)+" and begintime>='"+DateTime.Parse(this.txt_day.Text).ToString("yyyy-MM-dd")+"' and begintime<='"+
                        DateTime.Parse(this.txt_day.Text).AddDays(8)+
                        "'   and process in (1,3,5) ";
                    ds = DBHelper.Instance.ExeDataSet(strSql);

                    this.cal.DataSource = ds;
                    this.cal.DataBind();
                }
            }
        }
        /// <summary>
        /// Switching mode must rebind and reselect before GetData, because the old selection
        /// belongs to the other kind of list.
        /// </summary>
        protected void rbl_types_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BindCat();
            if (this.lb_cat.Items.Count > 0)
            {
                this.lb_cat.SelectedIndex = 0;
            }
            GetData();
        }
        protected void btn_search_Click(object sender, EventArgs e)
        {
            GetData();
        }
        protected void lb_cat_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetData();
        }
    }
}
