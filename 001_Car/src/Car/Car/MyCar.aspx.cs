/*
 * Lists the current user's car bookings newest first in a paged list view, with optional filters
 * for process status and unassigned rows. Page_Load stores the user id in uid, Bind builds and
 * runs the query from uid and the two check boxes, and every check box or page change calls Bind
 * again. Each bound row gets its status text plus print and cancel links.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.Car
{
    public partial class MyCar : System.Web.UI.Page
    {
        /// <summary>
        /// Set on every request in Page_Load, before any event handler runs; Bind reads it, so it
        /// holds this request's user.
        /// </summary>
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!this.Page.IsPostBack)
            {

                this.Bind();
            
            }
        }

        public void Bind()
        {
            string sql = @" select 
                 id, 
                carid, carname,dusername,
                audit1status, audit1name,
                audit2status, audit2name,
                audit3status, audit3name
                , reason, 
                createdate,
                begintime,endtime, from1,to1,from2,to2, 
                process, 
                udept,numbers, udisplayname,
                appusername 
                from car_booklists where appuid="+this.uid;

            // When checked, only rows whose process is 1, 3 or 5 are kept.
            if (this.cb_hiddlecancel.Checked)
                {
                    sql += " and  process in (1,3,5)  " ;
                }

            // When checked, only rows whose audit3status is 0 are kept; both filters can apply at
            // once.
            if (this.cb_shownotassign.Checked)
            {   sql+=" and audit3status=0 ";
            }
         

            // Every filter must be appended before this clause, since ORDER BY has to come last in
            // the statement.
            sql+=" order by id desc";

            this.lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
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
                // CarHelper.FormatEnum turns the raw process code into display text.
                lbl_process.Text = CarHelper.FormatEnum(process);

                HyperLink hl_print = e.Item.FindControl("hl_print") as HyperLink;
                HyperLink hl_cancel = e.Item.FindControl("hl_cancel") as HyperLink;

                // For process 2 or 4, both links are disabled but still receive their URLs; all
                // other rows get the same URLs and stay enabled.
                if (process == "2" || process == "4")
                {
                    hl_print.Enabled = false;
                    hl_cancel.Enabled = false;

                    hl_print.NavigateUrl = "print.aspx?id=" + id;
                    hl_cancel.NavigateUrl = "delete.aspx?id=" + id;
        
                }
                else
                {
                    hl_print.NavigateUrl = "print.aspx?id=" + id;
                    hl_cancel.NavigateUrl = "delete.aspx?id=" + id;
                }

            }
        }
        protected void lv_lists_PagePropertiesChanging(object sender, System.Web.UI.WebControls.PagePropertiesChangingEventArgs e)
        {
            // The pager takes the new start row and page size without binding itself (false); Bind
            // then reloads the full result and the list view shows the requested page.
            this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            this.Bind();
        }
        protected void cb_hiddlecancel_CheckedChanged(object sender, EventArgs e)
        {
            this.Bind();
        }
        protected void cb_shownotassign_CheckedChanged(object sender, EventArgs e)
        {
            this.Bind();
        }
    }
}
