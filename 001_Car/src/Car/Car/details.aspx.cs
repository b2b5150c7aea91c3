/*
 * Shows a read-only view of one car booking. It loads the row by the query-string id and copies
 * columns into the Labels of pnl_detail by matching each Label's id to a column name. It then
 * builds the route text, the vehicle and driver fields, and one status line for each of the three
 * approval stages. Finally it puts the overall status from CarBLLHelper.GetAuditStatus into the
 * public result field for the markup.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Car.Car
{
    public partial class Details : System.Web.UI.Page
    {
        /// <summary>
        /// Both fields keep the raw query-string value for use in the markup; only the database
        /// lookup parses it as a number.
        /// </summary>
        public string appid = "";
        public string id = "";

        public string result = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            appid=id = Request.QueryString["id"];
           


            // Without an id the page renders with every field left at its markup default.
            if (Request.QueryString["id"] != null)
            {
                // A non-numeric id makes int.Parse throw.
                DataSet ds = DBHelper.Instance.ExeDataSet(" select * from car_booklists where id=" + int.Parse(id));
                // An unknown id leaves all fields at their markup defaults.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return;
                }
                DataRow dr = ds.Tables[0].Rows[0];

           

                // Only Label controls are filled here; the Literal fields such as carname and the
                // audit lines are set explicitly further down.
                foreach (Control c in this.pnl_detail.Controls)
                {
                    if (c is Label)
                    {
                        // A "dt_" prefix marks a date column: dt_begintime reads begintime and
                        // shows it as "yyyy-MM-dd HH:mm". Every other Label's ClientID must match
                        // a column name exactly, or the row lookup throws.
                        if (c.ClientID.StartsWith("dt_"))
                        {
                            ((Label)c).Text = DateTime.Parse(dr[c.ClientID.Replace("dt_","")].ToString()).ToString("yyyy-MM-dd HH:mm");
                          
                        }
                        else
                        {
                            ((Label)c).Text = HttpUtility.HtmlEncode(dr[c.ClientID].ToString());
                        }
                    }
                }


                // The three via-points are joined with spaces, so all-empty parts still give "  ".
                // That is why the checks below trim the text before testing it.
                string address = (dr["address1"] + " " + dr["address2"] + " " + dr["address3"]);
                string addressb = (dr["address4"] + " " + dr["address5"] + " " + dr["address6"]);


                // The outbound route line is shown only when at least one of address1 to address3
                // is non-blank.
                lbl_address1.Text = string.IsNullOrEmpty(address.Trim())?"":" 去时途径:" + HttpUtility.HtmlEncode(address);
                // The return route is built the same way from address4 to address6.
                lbl_address2.Text = string.IsNullOrEmpty(addressb.Trim()) ? "" : " 回时途径:" + HttpUtility.HtmlEncode(addressb);      

                // The booking's carid doubles as its state: "0" means no car yet and "-1" means
                // cancelled.
                string status = dr["carid"].ToString();

                // With no car assigned, every vehicle and driver field shows "--".
                if(status=="0")
                {
                    carname.Text = "--";
                    carnum.Text = "--";
                    carcolor.Text = "--";
                    dusername.Text = "--";
                    dtel.Text = "--";
                }
                else
                {
                    // A cancelled booking gets a notice, and the operations placeholder is hidden.
                    // The vehicle fields below still render, and they show the blanks written by
                    // the cancel page.
                    if (status == "-1")
                    {
                        lbl_tip.Text = " <span class='glyphicon glyphicon-remove'></span> 申请已经取消";
                        pl_op.Visible = false;
                    }
                    carname.Text = HttpUtility.HtmlEncode(dr["carname"].ToString());
                    carnum.Text = HttpUtility.HtmlEncode(dr["carnum"].ToString());
                    carcolor.Text = HttpUtility.HtmlEncode(dr["carcolor"].ToString());
                    dusername.Text = HttpUtility.HtmlEncode(dr["dusername"].ToString());
                    dtel.Text = HttpUtility.HtmlEncode(dr["dtel"].ToString());
                }

                string audit1uid = dr["audit1uid"].ToString();
                string audit1status = dr["audit1status"].ToString();


                // An audit1uid of "0" means this stage needs no approval.
                if (audit1uid == "0")
                {
                    audit1.Text = "无需审批";
                }
                else
                {
                    string s = "";
                    // Status "0" is waiting, "1" is approved and "-1" is rejected; any other value
                    // leaves the Literal unchanged.
                    if (audit1status == "0")
                    {
                        audit1.Text = "等待 " + HttpUtility.HtmlEncode(dr["audit1dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit1name"].ToString()) + " 审批";
                      
                    }
                    if (audit1status == "1")
                    {
                        s = "";
                        if (dr["audit1note"].ToString() == "")
                        {
                            s = "同意 ， " ;
                        }
                        else
                        {
                            s = "同意 ， " + HttpUtility.HtmlEncode(dr["audit1note"].ToString())+"，";
                        }
                        // Approved text is the note (if any), department, approver name and
                        // approval time as "MM-dd HH:mm".
                        audit1.Text = s + HttpUtility.HtmlEncode(dr["audit1dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit1name"].ToString()) + "， " + DateTime.Parse(dr["audit1date"].ToString()).ToString("MM-dd HH:mm"); 
                    }
                    if (audit1status == "-1")
                    {
                        s = "";
                        if (dr["audit1note"].ToString() == "")
                        {
                            // The red font tag is left unencoded so that the Literal renders it as
                            // markup; user-entered parts are HTML-encoded.
                            s = "<font color=red>拒绝</font> ， ";
                        }
                        else
                        {
                            s = "<font color=red>拒绝</font> ， 拒绝原因：" + HttpUtility.HtmlEncode(dr["audit1note"].ToString())+"，";
                        }
                        audit1.Text = s + HttpUtility.HtmlEncode(dr["audit1dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit1name"].ToString()) + "， " + DateTime.Parse(dr["audit1date"].ToString()).ToString("MM-dd HH:mm"); 
                    }
                }

               
                string audit2uid = dr["audit2uid"].ToString();
                string audit2status = dr["audit2status"].ToString();

                // The second stage follows the same uid and status rules as the first.
                if (audit2uid == "0")
                {
                    audit2.Text = "无需审批";
                }
                else
                {
                    string s = "";
                    if (audit2status == "0")
                    {
                        audit2.Text = "等待 " + HttpUtility.HtmlEncode(dr["audit2dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit2name"].ToString()) + " 审批";

                    }
                    if (audit2status == "1")
                    {
                        s = "";
                        if (dr["audit2note"].ToString() == "")
                        {
                            s = "同意 ， ";
                        }
                        else
                        {
                            s = "同意 ， " + HttpUtility.HtmlEncode(dr["audit2note"].ToString())  +"，";
                        }
                        audit2.Text = s + HttpUtility.HtmlEncode(dr["audit2dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit2name"].ToString()) + "， " + DateTime.Parse(dr["audit2date"].ToString()).ToString("MM-dd HH:mm"); ;
                    }
                    if (audit2status == "-1")
                    {
                        s = "";
                        if (dr["audit2note"].ToString() == "")
                        {
                            s = "<font color=red>拒绝</font> ， ";
                        }
                        else
                        {
                            s = "<font color=red>拒绝</font> ， 拒绝原因：" + HttpUtility.HtmlEncode(dr["audit2note"].ToString())+"，";
                        }
                        audit2.Text = s + HttpUtility.HtmlEncode(dr["audit2dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit2name"].ToString()) + "， " + DateTime.Parse(dr["audit2date"].ToString()).ToString("MM-dd HH:mm"); ;
                    }
                }

                string audit3uid = dr["audit3uid"].ToString();
    

                // An audit3uid of "0" means no administrator has assigned a car yet.
                if (audit3uid == "0")
                {
                    audit3.Text = "等待 行政专员分配派车";
                }
                else
                {
                    // Here status still holds carid, so "-1" shows the assignment as cancelled
                    // rather than made.
                    if (status == "-1")
                    {
                        audit3.Text = "已经取消车辆分配 " + HttpUtility.HtmlEncode(dr["audit3note"].ToString()) + " , "  + HttpUtility.HtmlEncode(dr["audit3dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit3name"].ToString()) + "， " + DateTime.Parse(dr["audit3date"].ToString()).ToString("MM-dd HH:mm");
                    }
                    else
                    {
                        audit3.Text = "已分配车辆 " + HttpUtility.HtmlEncode(dr["audit3note"].ToString()) + " , " + HttpUtility.HtmlEncode(dr["audit3dept"].ToString()) + " " + HttpUtility.HtmlEncode(dr["audit3name"].ToString()) + "， " + DateTime.Parse(dr["audit3date"].ToString()).ToString("MM-dd HH:mm");
                    }            
                
                }

                // The combined status text goes into result for the markup to display.
                result = CarBLLHelper.GetAuditStatus(audit1status, dr["audit1name"].ToString()
                    , audit2status, dr["audit2name"].ToString(), dr["audit3status"].ToString(), dr["audit3name"].ToString(), dr["process"].ToString());

            }
        }
    }
}
