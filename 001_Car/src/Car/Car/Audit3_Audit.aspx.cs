/*
 * Backs the third-stage audit form for one car booking. On first load it fills the car and driver
 * lists and reads the booking's time window and contact phone. It then preselects the booking's
 * car and that car's default driver, and runs both overlap checks. CheckCar and CheckDriver share
 * state through lbl_begintime and lbl_endtime, so those labels must be filled before either runs.
 * Changing the car suggests a new driver and rechecks both; changing the driver rechecks only the
 * driver. Submitting either rejects the booking by blanking its car and driver, or approves it
 * with a copy of the chosen car and driver, then texts the people involved when SMS is on and
 * closes the hosting dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Car.Car
{
    public partial class Audit3_Audit : System.Web.UI.Page
    {
        /// <summary>
        /// Booking row id, read from the query string; every booking query and the closing script
        /// are keyed on it.
        /// </summary>
        public int id = 0;
        /// <summary>
        /// The auditor's identity is filled only for users in an audit role, and submit writes it
        /// into the audit3 columns.
        /// </summary>
        public int uid = 0;
        public string username = "";
        public string dept = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws when the id parameter is missing or is not a number, so the page
            // cannot run without it.
            id = int.Parse(Request.QueryString["id"]);

            // Users outside the audit roles are redirected, and Response.Redirect ends the request
            // there, so nothing below runs for them.
            if (UserHelper.IsInAnyRoles(ConstVar.Audit))
            {
                uid = UserHelper.GetUserId;
                username = UserHelper.GetUserName;
                dept = UserHelper.GetDeptname;
            }
            else
            {
                Response.Redirect("../deny.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                //绑定 车、司机 下拉；及查询是否冲突
                string selectsql = "select id, carname+'('+carnum+')' as carname, duid  from car_lists where status='在用'  order by carname asc  ";
                selectsql += " ; select users_users.uid, displayname+'('+tel+')' as displayname from users_users inner  join\r\n          users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='Drivers' order by displayname asc  ";
                selectsql += " ; select carid,begintime,endtime, udisplayname,contacttel from car_booklists where id=" + id + "; ";

                // One round trip returns three tables in statement order: in-use cars, users in
                // the Drivers role, and this booking. The Tables indexes below depend on that
                // order.
                DataSet ds = DBHelper.Instance.ExeDataSet(selectsql);
                DataTable carDt = ds.Tables[0];
                ddl_car.DataSource = carDt;
                ddl_car.DataValueField = "id";
                ddl_car.DataTextField = "carname";
                ddl_car.DataBind();

                DataTable driverdt = ds.Tables[1];
                ddl_driver.DataSource = driverdt;
                ddl_driver.DataValueField = "uid";
                ddl_driver.DataTextField = "displayname";
                ddl_driver.DataBind();

                DataTable orgindt = ds.Tables[2];
                // Rows[0] assumes the booking exists. The booking's stored car id is kept in a
                // hidden field so it survives postbacks.
                hf_orgin_carid.Value = orgindt.Rows[0]["carid"].ToString();
                hf_udisplayname.Value = orgindt.Rows[0]["udisplayname"].ToString();
                txt_contacttel.Text = orgindt.Rows[0]["contacttel"].ToString();
                try
                {
                    // Columns 1 and 2 are begintime and endtime from the third query. A parse
                    // failure is swallowed and leaves the labels unchanged, and CheckCar and
                    // CheckDriver read these labels back as their time window.
                    lbl_begintime.Text = DateTime.Parse(orgindt.Rows[0][1].ToString()).ToString("yyyy-MM-dd  HH:mm");
                    lbl_endtime.Text = DateTime.Parse(orgindt.Rows[0][2].ToString()).ToString("yyyy-MM-dd  HH:mm");
                }
                catch
                {

                }

                // When the booking already has a car, that car is preselected. FindByValue returns
                // null if the car is not in the in-use list; the resulting exception is swallowed
                // and the list keeps its default first item.
                if (int.Parse(hf_orgin_carid.Value) > 0)
                {
                    try
                    {
                        ddl_car.Items.FindByValue(hf_orgin_carid.Value).Selected = true;
                    }
                    catch
                    {
                    }
                }
                // The car must be selected before CheckCar runs, and the driver suggestion below
                // depends on that selection.
                CheckCar();

                if (ddl_car.SelectedItem.Value != "")
                {
                    // Each car row stores a default driver uid. When that uid is set and present
                    // in the driver list, it becomes the selected driver.
                    string dusql = " select duid from car_lists where id=" + ddl_car.SelectedItem.Value;
                    string suggestedDriver = (DBHelper.Instance.ExeScalar(dusql)) + "";
                    if (suggestedDriver != "")
                    {
                        try
                        {
                            ddl_driver.Items.FindByValue(suggestedDriver).Selected = true;
                        }
                        catch
                        {

                        }
                    }
                }
                CheckDriver();
            }//end pb
        }

        /// <summary>
        /// Counts approved bookings for the selected car that overlap the labels' time window, and
        /// shows a warning that does not block submission. Two ranges overlap unless one ends at or
        /// before the other begins. A booking 09:00–10:00 against a window 10:00–11:00 has endtime
        /// &lt;= begin and is not counted, while 09:30–10:30 is counted. Only rows with process 1,
        /// 3 or 5 and audit3status 1 count, and 1 is the status an approval in btnSubmit_Click
        /// writes.
        /// </summary>
        public void CheckCar()
        {
            lbl_tip.Text = "";
            if (ddl_car.SelectedItem.Value != "")
            {
                DateTime b = DateTime.Parse(lbl_begintime.Text);
                DateTime e = DateTime.Parse(lbl_endtime.Text);
                string carbooking = " select  COUNT(*) from car_booklists  where (not( endtime<='" + b + "' or begintime>='" + e + "')) and process in (1,3,5) and audit3status=1 and  carid=" + ddl_car.SelectedItem.Value;
                int cnt = int.Parse(DBHelper.Instance.ExeScalar(carbooking).ToString());
                if (cnt > 0)
                {
                    lbl_tip.Visible = true;
                    lbl_tip.Text = "所选时间段用车冲突，但仍可提交，以人工判断为准";
                }
                else
                {
                    lbl_tip.Visible = false;
                    lbl_tip.Text = "";
                }
            }
            else
            {
                lbl_tip.Visible = false;
            }
        }
        /// <summary>
        /// Runs the same overlap count as CheckCar but keyed on the driver's uid. It also refills
        /// the notice mobile box, which receives the driver SMS on approval. The phone is cut from
        /// the displayname(tel) text built by the driver query: for "Li(555-0100)" the part after
        /// the first '(' and before the next ')' is "555-0100".
        /// </summary>
        public void CheckDriver()
        {
            lbl_tip2.Text = "";
            txt_noticemobile.Text = "";
            if (ddl_driver.SelectedItem.Value != "")
            {
                DateTime b = DateTime.Parse(lbl_begintime.Text);
                DateTime e = DateTime.Parse(lbl_endtime.Text);
                string driverbooking = " select  COUNT(*) from car_booklists  where (not( endtime<='" + b + "' or begintime>='" + e + "')) and process in (1,3,5) and audit3status=1 and  duid=" + ddl_driver.SelectedItem.Value + " ; ";
                int cnt = int.Parse(DBHelper.Instance.ExeScalar(driverbooking) + "");
                string name = ddl_driver.SelectedItem.Text;

                txt_noticemobile.Text = name.Split('(')[1].Split(')')[0];
                if (cnt > 0)
                {
                    lbl_tip2.Visible = true;
                    lbl_tip2.Text = "所选时间段司机冲突，但仍可提交，以人工判断为准";

                }
                else
                {
                    lbl_tip2.Text = "";
                    lbl_tip2.Visible = false;
                }
            }
            else
            {
                lbl_tip2.Visible = false;
            }

        }
        /// <summary>
        /// Rechecks the new car and clears the driver choice, so the list falls back to its first
        /// item. It then suggests the car's default driver and rechecks the driver; when the car
        /// value is empty, the driver is not rechecked.
        /// </summary>
        protected void ddl_car_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckCar();
            ddl_driver.SelectedIndex = -1;
            if (ddl_car.SelectedItem.Value != "")
            {
                string dusql = " select duid from car_lists where id=" + ddl_car.SelectedItem.Value;
                string suggestedDriver = DBHelper.Instance.ExeScalar(dusql) + "";
                if (suggestedDriver != "")
                {
                    try
                    {
                        ddl_driver.Items.FindByValue(suggestedDriver).Selected = true;
                    }
                    catch
                    {

                    }
                }
                CheckDriver();
            }
        }
        protected void ddl_driver_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckDriver();
        }

        /// <summary>
        /// Acts on the verdict list: value -1 rejects, 1 approves, and any other value writes
        /// nothing but still closes the dialog. Both branches update the same booking columns
        /// through parameters, so the verdict, auditor name, uid, dept and current time are
        /// recorded together.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string note = txt_note.Text;
            string updatesql = "";
            SqlParameter[] par;

            if (ddl_totalpoint.SelectedItem.Value == "-1")
            {
                // A rejection stores -1 for the car and driver ids and empty names, which detaches
                // any car or driver assigned earlier.
                par = new SqlParameter[]{ new SqlParameter("@id", id),
                    new SqlParameter("@carid","-1"),new SqlParameter("@carname",""),new SqlParameter("@carcolor",""),new SqlParameter("@carnum",""),
                    new SqlParameter("@duid","-1"),new SqlParameter("@dusername",""),new SqlParameter("@dtel",""),
                    new SqlParameter("@audit3date",DateTime.Now),new SqlParameter("@audit3note",note),new SqlParameter("@audit3status","-1"),new SqlParameter("@audit3name",username),new SqlParameter("@audit3uid",uid),
                    new SqlParameter("@audit3dept",dept)};
                updatesql = " update car_booklists set  \r\n                    carid=@carid, carname=@carname,carcolor=@carcolor, carnum=@carnum,\r\n                    duid=@duid,dusername=@dusername,dtel=@dtel,\r\n                     audit3date=@audit3date,audit3note=@audit3note, audit3status=@audit3status,\r\n                     audit3name=@audit3name,audit3uid=@audit3uid,audit3dept=@audit3dept\r\n                     where id=@id ";
                DBHelper.Instance.ExeNonquery(updatesql, par);
                // The applicant is texted at the contact phone loaded on first load.
                if (Sms.IsSendMobile)
                {
                    string smobile = txt_contacttel.Text;
                    Sms.SendMobile(smobile, "您的申请用车已经被拒绝，详细请到用车系统里查看。", true, false);
                }
            }
            if (ddl_totalpoint.SelectedItem.Value == "1")
            {
                // Approval reads the chosen car row and driver user row so their name, plate,
                // colour and phone can be copied into the booking. Rows[0] assumes both rows
                // exist.
                updatesql = "  select * from car_lists where id=" + ddl_car.SelectedItem.Value + " ; ";
                updatesql += "  select * from users_users where uid=" + ddl_driver.SelectedItem.Value;
                DataSet ds = DBHelper.Instance.ExeDataSet(updatesql);
                DataRow dr_car = ds.Tables[0].Rows[0];
                DataRow dr_driver = ds.Tables[1].Rows[0];
                string carid = dr_car["id"].ToString();
                string carname = dr_car["carname"].ToString();
                string carnum = dr_car["carnum"].ToString();
                string carcolor = dr_car["color"].ToString();
                string duid = dr_driver["uid"].ToString();
                string dusername = dr_driver["displayname"].ToString();
                string dtel = dr_driver["tel"].ToString();
                par = new SqlParameter[]{ new SqlParameter("@id", id),
                    new SqlParameter("@carid",carid),new SqlParameter("@carname",carname),new SqlParameter("@carcolor",carcolor),new SqlParameter("@carnum",carnum),
                    new SqlParameter("@duid",duid),new SqlParameter("@dusername",dusername),new SqlParameter("@dtel",dtel),
                    new SqlParameter("@audit3date",DateTime.Now),new SqlParameter("@audit3note",note),new SqlParameter("@audit3status","1"),new SqlParameter("@audit3name",username),new SqlParameter("@audit3uid",uid),
                    new SqlParameter("@audit3dept",dept)};
                updatesql = " update car_booklists set  \r\n                    carid=@carid, carname=@carname,carcolor=@carcolor, carnum=@carnum,\r\n                    duid=@duid,dusername=@dusername,dtel=@dtel,\r\n                     audit3date=@audit3date,audit3note=@audit3note,audit3status=@audit3status,\r\n                     audit3name=@audit3name,audit3uid=@audit3uid,audit3dept=@audit3dept\r\n                     where id=@id";
                DBHelper.Instance.ExeNonquery(updatesql, par);

                if (Sms.IsSendMobile)
                {
                    // After the update, the booking is re-read to compose the driver's message:
                    // department, applicant and phone, time range, plate, and the from and to
                    // places. The reader is assumed to return one row.
                    updatesql = " select begintime,endtime,udisplayname, udept, utel, from1,to1 from car_booklists where id=" + id;
                    SqlDataReader rd = DBHelper.Instance.ExeDataReader(updatesql);
                    rd.Read();
                    string message = rd["udept"].ToString() + rd["udisplayname"] + "(" + rd["utel"] + ")于" + DateTime.Parse(rd["begintime"].ToString()).ToString("yyyy-MM-dd HH:mm") +
                        "~" + DateTime.Parse(rd["endtime"].ToString()).ToString("yyyy-MM-dd HH:mm") + "用车(" + carnum + ")，从" + rd["from1"] +
                        "到" + rd["to1"].ToString();
                    rd.Close();
                    // The driver is texted at the number CheckDriver placed in txt_noticemobile,
                    // which the auditor may have edited.
                    Sms.SendMobile(txt_noticemobile.Text, message, true, false);
                }

                if (Sms.IsSendMobile)
                {
                    string smobile = txt_contacttel.Text;
                    string message = "";
                    // The applicant's message names the assigned driver with phone and the car
                    // name with plate.
                    message = "您的申请用车已批，指派司机" + dusername + "(" + dtel + "),车号" + carname + "(" + carnum + ")";
                    Sms.SendMobile(smobile, message, true, false);
                }
            }
            // This script runs in the hosting page. It hides the list element _a_{id} for this
            // booking and closes the layer dialog whose frame holds this page.
            string tip = "<script>" + "    parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
            Page.RegisterClientScriptBlock("exess", tip);
        }
    }
}
