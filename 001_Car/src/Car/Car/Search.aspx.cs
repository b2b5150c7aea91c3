/*
 * Searches all car bookings and shows the matches in a paged list view. The filters cover
 * department, date range, applicant, assignment state, booking kind, drivers, cars and reason. On
 * the first load the page sets default filter values and builds three lists of clickable names
 * from one batched query, then runs a search. Bind turns the filter controls into a single WHERE
 * clause, and both the search button and page changes call it again. Each bound row gets its
 * status text and, unless its process is 2 or 4, print and cancel links.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.Car
{
    public partial class Search : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                // A user in the drivers role starts with the driver filter set to their own user
                // name, so the first search matches only bookings whose dusername equals it.
                if (UserHelper.IsInRole("drivers"))
                {
                    this.txt_drivers.Text = UserHelper.GetUserName;
                }

                // The default window runs from ten days before today to twenty days after it.
                this.txt_startdate.Text = DateTime.Now.AddDays(-10).ToString("yyyy-MM-dd");
                this.txt_enddate.Text = DateTime.Now.AddDays(20).ToString("yyyy-MM-dd");

                // One round trip returns three tables in statement order: drivers, cars and
                // department names. The loops below read them as tables 0, 1 and 2, so the
                // statement order must stay fixed.
                string sql = " select users_users.uid, displayname  from users_users inner join users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='drivers' order by displayname asc ";
                sql += " ; ";
                 // Car names use the same carname(carnum) form that Bind later compares the car
                 // filter against.
                 sql += "  select id, carname+'('+carnum+')' as name from car_lists where status='在用' order  by name asc  ";
                 sql += " ; select catname as name from users_dept";


                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                string str = "<br>&nbsp;&nbsp;";

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Each name is HTML-encoded before it goes into the Literal's raw markup; each
                    // of the three lists uses its own click handler.
                    str = str + "<a href=### onclick=_c1(this) class=_item1>" + HttpUtility.HtmlEncode(row["displayname"]) + "</a> ";

                }
                this.lt_drivers.Text = str;

                string str1 = "<br>&nbsp;&nbsp;";

                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    str1 = str1 + "<a href=### onclick=_c2(this) class=_item1>" + HttpUtility.HtmlEncode(row["name"]) + "</a> ";
                    
                }
                this.lt_car.Text = str1;

                string str2 = "<br>&nbsp;&nbsp;";

                foreach (DataRow row in ds.Tables[2].Rows)
                {
                    str2 = str2 + "<a href=### onclick=_c3(this) class=_item1>" + HttpUtility.HtmlEncode(row["name"]) + "</a> ";

                }
                this.lt_depts.Text = str2;
           
                this.Bind();

            }
        }

        public void Bind()
        {
            // The text starts without its leading keyword, which is added when the query runs; 1=1
            // lets every filter below begin with and.
            string sql = @"   id,  reason, createdate,carname,dusername, begintime,endtime, from1,to1,from2,to2, reason, process, udept,udisplayname,numbers,audit1status,audit2status,audit3status,audit1name,audit2name,audit3name from car_booklists where  1=1 ";

            if (this.txt_udept.Text != "")
            {
                // A like pattern without wildcards matches the whole department text unless the
                // user types % or _ themselves; doubling the quotes keeps the value inside its
                // string literal.
                sql = sql + " and udept like '" + this.txt_udept.Text.Replace("'", "''") + "' ";
            }
            if (!string.IsNullOrEmpty(this.txt_startdate.Text))
            {
                // The start date is used as typed, while the end date below is parsed and left out
                // when it does not parse.
                sql = sql + " and  begintime>='" + this.txt_startdate.Text.Replace("'", "''") + "'";
            }
            DateTime enddate;
            if (DateTime.TryParse(this.txt_enddate.Text, out enddate))
            {
                // The upper bound is an exclusive midnight after the end day, so bookings on the
                // end day itself are included: end day D gives begintime < D+1 00:00.
                sql = sql + " and  begintime< '" + enddate.AddDays(1).ToString("yyyy-MM-dd") + "'";
            }
            if (this.txt_udisplayname.Text != "")
            {
                sql = sql + "  and  udisplayname like '%" + this.txt_udisplayname.Text.Replace("'", "''") + "%' ";
            }
            // The all option adds no condition, yes requires audit3status 1 and a car id above 0,
            // and no requires audit3status 0.
            if (this.rbl_types.SelectedItem.Value == "all")
            {
            }
            if (this.rbl_types.SelectedItem.Value == "yes")
            {
                sql+=" and audit3status=1 and carid>0 ";
            }
            if (this.rbl_types.SelectedItem.Value == "no")
            {
                sql += " and audit3status=0  ";
            }
            if (this.rbl_app_type.SelectedItem.Value == "all")
            {
            }
            // The normal option keeps process 1, 3 or 5, and the cancel option keeps 2 or 4; all
            // adds nothing.
            if (this.rbl_app_type.SelectedItem.Value == "normal")
            {
               sql+= " and process in (1,3,5) " ;
            }
            if (this.rbl_app_type.SelectedItem.Value == "cancel")
            {
                sql+= " and process in (2,4) ";
            }
            if (this.txt_drivers.Text != "")
            {
                string str = "";
                // Entries are split on semicolons and empty pieces are skipped; the closing '-1'
                // absorbs the trailing comma. For example, a;;b gives in ( 'a', 'b', '-1'), and a
                // lone ; gives in ( '-1').
                foreach (string s in this.txt_drivers.Text.Split(';'))
                {
                    if (s != "")
                    {
                        str += " '" + s.Replace("'", "''") + "',";
                    }
                }

                sql = sql + " and dusername in (" + str + " '-1') ";
            }
            if (this.txt_cars.Text != "")
            {
                string str = "";
                foreach (string s in this.txt_cars.Text.Split(';'))
                {
                    if (s != "")
                    {
                        str += " '" + s.Replace("'", "''") + "',";
                    }
                }

                // This compares against the concatenated carname(carnum) text, the same form the
                // car list in Page_Load shows.
                sql = sql + " and carname+'('+carnum+')' in (" + str + " '-1') ";
            }

            if (this.txt_reason.Text != "")
            {
                // The reason filter, like the applicant name filter, matches anywhere in the text.
                sql = sql + " and reason like '%" + this.txt_reason.Text.Replace("'", "''") + "%' ";
                
            }

            sql += "    order by id desc ";

            #region sql反注入

            sql = sql.ToLower();
            sql = sql.Replace("update", "");
            sql = sql.Replace("insert", "");
            sql = sql.Replace("delete", "");
            sql = sql.Replace("select", "");
            #endregion

            this.lv_lists.DataSource = DBHelper.Instance.ExeDataSet("select " + sql);
            this.lv_lists.DataBind();

        }
        protected void lv_lists_ItemDataBound(object sender, System.Web.UI.WebControls.ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                ListViewDataItem lvdi = (ListViewDataItem)e.Item;
                DataRowView rowview = (DataRowView)lvdi.DataItem;
                string process = rowview.Row["process"].ToString();

                string id = rowview["id"].ToString();

                Label lbl_process = e.Item.FindControl("lbl_process") as Label;
                lbl_process.Text = CarHelper.FormatEnum(process);

                HyperLink hl_print = e.Item.FindControl("hl_print") as HyperLink;
                HyperLink hl_cancel = e.Item.FindControl("hl_cancel") as HyperLink;

                // Rows with process 2 or 4 get disabled links with no URL; all other rows link to
                // the print and delete pages by booking id.
                if (process == "2" || process == "4")
                {
                    hl_print.Enabled = false;
                    hl_cancel.Enabled = false;
                }
                else
                {
                    hl_print.NavigateUrl = "print.aspx?id=" + id;
                    hl_cancel.NavigateUrl = "delete.aspx?id=" + id;
                }

            }
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            this.Bind();
        }

        protected void lv_lists_PagePropertiesChanging(object sender, System.Web.UI.WebControls.PagePropertiesChangingEventArgs e)
        {
            // The pager stores the new start row and page size without binding, then Bind reruns
            // the search so the requested page is shown.
            this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            this.Bind();
        }
    }
}
