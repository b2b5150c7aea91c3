/*
 * Static helpers for approval screens that read the same car_booklists columns. One fills four
 * literals with counts of bookings at each approval stage. The other turns a booking's stage
 * statuses and process code into a status text with HTML color tags. Each stage status is -1 for
 * rejected, 0 for waiting and 1 for passed, and process 2 or 4 means cancelled.
 */
using System;
using System.Linq;
using System.Data;

using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class CarBLLHelper
{

    /// <summary>
    /// Runs four COUNT queries in one batch and reads each from its own result table. In order they
    /// count: first-stage requests waiting on this user; requests past stage one waiting on this
    /// user at stage two; requests waiting at stage three for anyone; and dispatched requests
    /// starting now or later. Only process 1, 3 or 5 is counted.
    /// </summary>
    public static void  GetAuditCount(Literal lt_c1, Literal lt_c2, Literal lt_c3, Literal lt_c4, bool showKH=true)
    {
        int uid = UserHelper.GetUserId;

        string sql = "select COUNT(*) from car_booklists where audit1status=0 and audit1uid=" + uid + " and process in (1,3,5) ";
            
        sql +="; select COUNT(*) from car_booklists where audit1status=1 and audit2status=0  and process in (1,3,5) and audit2uid=" + uid + " ";
        
        
       sql += "; select count(*) from car_booklists where  audit1status=1 and audit2status=1 and audit3status=0 and process in (1,3,5)  ";

       // The driver filter appended below is added to the end of the batch, so it narrows only
       // this fourth count.
       sql += " select  count(*) from car_booklists where audit3status=1 and process in (1,3, 5)  and begintime>='" + DateTime.Now + "' ";

        if (UserHelper.IsInAnyRoles("drivers")) // 如果是司机
        {
            
                // A driver who also holds one of the listed admin roles sees every upcoming
                // dispatched request. Other drivers see only those with their own uid as driver.
                if (UserHelper.IsInAnyRoles("administrators;admin operator"))//管理员不受限制
                {
                }
                else
                {
                    //显示分配给自己的
                    sql += " and duid=" + UserHelper.GetUserId;
                }
        }

        // Tables 0 to 3 follow the order in which the statements were appended.
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        string c1 = ds.Tables[0].Rows[0][0].ToString();
        string c2 = ds.Tables[1].Rows[0][0].ToString();
        string c3 = ds.Tables[2].Rows[0][0].ToString();
        string c4 = ds.Tables[3].Rows[0][0].ToString();
        // A non-zero count shows as red "(n)" text when showKH is true, or as an mui-badge span
        // otherwise. For example, c1 = "3" with showKH gives <font color=red>(3)</font>. A zero
        // count hides the literal.
        if (c1 != "0")
        {
            if (showKH)
            {
                lt_c1.Text = "<font color=red>(" + c1 + ")</font>";
            }
            else
            {
                lt_c1.Text = "<span class=mui-badge>" + c1 + "</span>";
            }
            lt_c1.Visible = true;
        }
        else
        {
            lt_c1.Visible = false;
        }
        if (c2 != "0")
        {
            if (showKH)
            {
                lt_c2.Text = "<font color=red>(" + c2 + ")</font>";
            }
            else
            {
                lt_c2.Text = "<span class=mui-badge>" + c2 + "</span>";
            }
            lt_c2.Visible = true;
        }
        else
        {
            lt_c2.Visible = false;
        }
        if (c3 != "0")
        {
            if (showKH)
            {
                lt_c3.Text = "<font color=red>(" + c3 + ")</font>";
            }
            else
            {
                lt_c3.Text = "<span class=mui-badge>" + c3 + "</span>";
            }
            lt_c3.Visible = true;
        }
        else
        {
            lt_c3.Visible = false;
        }
        if (c4 != "0")
        {
            if (showKH)
            {
                lt_c4.Text = "<font color=red>(" + c4 + ")</font>";
            }
            else
            {
                lt_c4.Text = "<span class=mui-badge>" + c4 + "</span>";
            }
            lt_c4.Visible = true;
        }
        else
        {
            lt_c4.Visible = false;
        }
    }
    /// <summary>
    /// The checks run in a fixed order and the first match wins: cancelled; stage one rejected or
    /// waiting; stage two rejected or waiting; stage three dispatched or rejected; otherwise
    /// waiting for dispatch. For example, audit1status "1" with audit2status "0" gives the waiting
    /// text with audit2name. A stage with no approver is saved with status 1 on the new-request
    /// page, so it falls through here.
    /// </summary>
    public static string GetAuditStatus(string audit1status, string audit1name, string audit2status, string audit2name, string audit3status, string audit3name, string process)
    {
        if (process == "2" || process == "4")
        {
            return "<font color=red>已取消</font>";
        }
        else
            if (audit1status == "-1")
            {
                return audit1name + "审批<font color=red>拒绝</font>派车";
            }
            else
                if (audit1status == "0")
                {
                    return "等待" + audit1name + "审批";
                }
                else
                    if (audit2status == "-1")
                    {
                        return audit2name + "审批<font color=red>拒绝</font>派车";
                    }
                    else
                        if (audit2status == "0")
                        {
                            return "等待" + audit2name + "审批";
                        }
                        else
                            if (audit3status == "1")
                            {
                                return "<font color=green>已派车</font>";
                            }
                            else
                                if (audit3status == "-1")
                                {
                                    return audit3name + "审批<font color=red>拒绝</font>派车";
                                }
                                else
                                    return "等待行政派车";
    }
}
