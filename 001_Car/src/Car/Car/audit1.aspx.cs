/*
 * Lists the car bookings assigned to the current user for first-level approval, newest first, with
 * paging. By default only bookings whose audit1status is still 0 are shown, and the show-all
 * checkbox drops that filter. Each row's label reflects the recorded decision.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Car;
using System.Data;

namespace Car.Car
{
public class Audit1 : System.Web.UI.Page
{
    protected CheckBox cb_showall;
    protected ListView lv_lists;
    protected DataPager DataPager1;

    public int uid = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        uid = UserHelper.GetUserId;
        // Binding only on the first request avoids a double bind on postbacks; the checkbox and
        // pager handlers rebind themselves.
        if (!this.IsPostBack)
        {
            this.Bind();
        }
    }




    public void Bind()
    {
        // Only rows whose audit1uid is the current user and whose process is 1, 3 or 5 are
        // selected.
        string sql = @" select id, reason, audit1status, createdate, carname, dusername, begintime,endtime, from1,to1,from2,to2, reason, process, utel,udisplayname,udept,numbers, appusername from car_booklists"+
                     " where   audit1uid=" + uid + " and process in (1,3,5)  ";
        if (this.cb_showall.Checked)
        {
            
        }
        else
        {
            sql += " and audit1status=0 ";
        }
        sql += " order by id desc ";
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        lv_lists.DataSource = ds;
        lv_lists.DataBind();
    }




    protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
    {
        if (e.Item.ItemType == ListViewItemType.DataItem)
        {


            ListViewDataItem dataItem = (ListViewDataItem)e.Item;
            System.Data.DataRowView rowView = (System.Data.DataRowView)dataItem.DataItem;
            Label lbl_appform_result = e.Item.FindControl("lbl_audit1result") as Label;
			string status=rowView.Row["audit1status"].ToString();
			// Status 0 matches neither branch, so the label keeps its markup text.
			if(status=="1")
			{
				 
				 lbl_appform_result.Text = "审批同意";
			}
			if(status=="-1")
			{
				  
				 lbl_appform_result.Text = "<font color=red>审批拒绝</font>";
			}
         }
    }

    protected void cb_showall_CheckedChanged(object sender, EventArgs e)
    {
        Bind();
    }    
    // 按页 排序
    protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
    {
        // The pager's new start row and page size must be set before Bind. The data source is not
        // kept between requests, so the ListView is rebound every time.
        this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
        this.Bind();
    }
}
}
