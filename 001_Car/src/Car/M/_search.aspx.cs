/*
 * Lists bookings whose process is 1, 3 or 5, newest first, with optional filters for exact
 * department, a date window on begintime, the third-stage status, and a keyword matched across
 * car, plate, driver and reason. Bind rebuilds the whole query on first load, on the search button
 * and on every page change.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Car.m
{
    public class Search : System.Web.UI.Page
    {
        protected TextBox txt_udept;
        protected RadioButtonList rbl_date;
        protected RadioButtonList rbl_types;
        protected TextBox txt_key;
        protected Button Button3;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.Bind();
            }
        }

        protected void Button3_Click(object sender, EventArgs e)
        {
            this.Bind();
        }

        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The list is bound by hand rather than through a data source control, so the new page
            // range is set first and then Bind runs again to fill it.
            this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);

            this.Bind();

        }

        public void Bind()
        {

            var sql = @"   id,  reason, createdate,carname,dusername, begintime,endtime, from1,to1,from2,to2, reason, process, udept,udisplayname,numbers,audit1status,audit2status,audit3status,audit1name,audit2name,audit3name from car_booklists where    process in (1,3,5)  ";

            if (this.txt_udept.Text != "")
            {
                // Single quotes are doubled, and the like has no wildcards, so only an exact
                // department matches unless the user types % or _.
                sql += " and udept like '" + this.txt_udept.Text.Replace("'", "''") + "' ";
            }

            if (rbl_date.SelectedItem.Value == "today")
            {
                // The dates are added as culture-formatted strings. "today" covers from midnight
                // up to, but not including, the next midnight; "week" covers seven days starting
                // today.
                sql = sql + " and  begintime>='" + DateTime.Today + "'";
                sql = sql + " and  begintime< '" + DateTime.Today.AddDays(1) + "'";
            }
            if (rbl_date.SelectedItem.Value == "tomorrow")
            {
                sql = sql + " and  begintime>='" + DateTime.Today.AddDays(1) + "'";
                sql = sql + " and  begintime< '" + DateTime.Today.AddDays(2) + "'";
            }
            if (rbl_date.SelectedItem.Value == "week")
            {
                sql = sql + " and  begintime>='" + DateTime.Today + "'";
                sql = sql + " and  begintime< '" + DateTime.Today.AddDays(7) + "'";
            }

            if (rbl_types.SelectedItem.Value == "yes")
            {
                // "yes" needs both third-stage status 1 and an assigned car, while "no" checks
                // only the status.
                sql += " and audit3status=1 and carid>0 ";
            }
            if (rbl_types.SelectedItem.Value == "no")
            {
                sql += " and audit3status=0  ";
            }

            if (this.txt_key.Text != "")
            {
                sql = sql + " and carname+carnum+dusername+reason like '%" + this.txt_key.Text.Replace("'", "''") + "%' ";
            }


            sql += "    order by id desc ";

            // The whole query, including the typed text and the date strings, is lower-cased.
            // Every occurrence of these four words is removed wherever it appears, for example
            // inside a keyword.
            sql = sql.ToLower().Replace("update", "").Replace("insert", "").Replace("delete", "").Replace("select", "");

            sql = "select " + sql;
            this.lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
            this.lv_lists.DataBind();
        }
    }
}
