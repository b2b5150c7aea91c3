/*
 * Code-behind for the page where a user files a new vehicle request. On the first load it fills in
 * the date, the hour lists, the two approver lists and the applicant and contact fields. When the
 * allow_apply_select_car setting is "1", it also binds a list of cars. The uid and username fields
 * are refreshed on every request, so save_Click can use them. save_Click parses the chosen period,
 * resolves the two approvers and inserts one row into car_booklists with process "1"; it then
 * alerts the first approver that applies by mail and/or SMS and goes to mycar.aspx.
 */
using System;
using System.Configuration.Provider;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Web.Mail;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Car.Car
{
    public partial class New : System.Web.UI.Page
    {
        /// <summary>
        /// Current user's id. It is read from UserHelper on every load, postbacks included, because
        /// Page_Load runs before the click handler and save_Click stores it as appuid. InitUser
        /// also uses it to look up the profile.
        /// </summary>
        public int uid = 0;
        public string username = "";
        
        protected void Page_Load(object sender, EventArgs e)
        {

            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            // Defaults are set only on the first request. On postback, filling them again here
            // would overwrite what the user entered or selected.
            if (!IsPostBack)
            {

                // The start date defaults to today in yyyy-MM-dd form. save_Click later joins this
                // text with the selected hour value and parses the result.
                txt_startdate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                Helper.FillTimes(ddl_starttime);
            
                Helper.FillTimes(ddl_endtime);

                //是否允许派车
                if ((Helper.GetWebconfig("allow_apply_select_car") ?? "") == "1")
                {
                    //绑定车辆列表
                    string sql = " select id, carname, carnum,num,color, uid, displayname ,Tel,avtor from car_lists left join users_users on car_lists.duid=users_users.uid ";
                    // The left join on the driver id keeps cars that have no matching user row;
                    // their driver columns come back empty.
                    rpt_car.DataSource = DBHelper.Instance.ExeDataSet(sql);
                    rpt_car.DataBind();


                    ph_apply_select_car.Visible = true;
                    ph_apply_select_car2.Visible = true;
                    // The save button first runs the client function ischkCar and cancels the
                    // postback when it returns false. This is attached only when car selection is
                    // on.
                    save.OnClientClick = "if(!ischkCar()) return false;";
                }
                else
                {
                    ph_apply_select_car.Visible = false;
                    ph_apply_select_car2.Visible = false;
                }


                //选择用车时间为当前时间--------------------
                ddl_starttime.SelectedIndex = -1;
                // Any existing selection is cleared first, so only the item picked below ends up
                // selected in each list.
                ddl_endtime.SelectedIndex = -1;
                ddl_starttime.Items.FindByText(DateTime.Now.ToString("HH") + ":00").Selected = true;
                // Start defaults to the current hour and end to three hours later, matched by item
                // text such as "14:00". At 14:25 this picks 14:00 and 17:00. At 22:10 the end hour
                // wraps to 01:00, because only the hour of the shifted time is used while the date
                // text stays as entered.
                ddl_endtime.Items.FindByText(DateTime.Now.AddHours(3).ToString("HH") + ":00").Selected = true;
                //--------------------------------------

                
               
                CarHelper.BindAuditUser(ddl_audit1);
                // Both approver lists are filled the same way. save_Click treats a selected value
                // of "0" as no approver at that stage.
                CarHelper.BindAuditUser(ddl_audit2);

                InitUser();
            }
        }



        public void InitUser()
        {



            // The applicant fields and the contact fields get the same profile values, so the
            // contact defaults to the applicant; nothing changes when no user row is found. The
            // e-mail goes into a hidden field so that it survives to save_Click, where it joins
            // ccemail.
            DataTable dtUser = UsersHelper.GetUserInfoById(uid);
            if (dtUser.Rows.Count > 0)
            {
                DataRow row = dtUser.Rows[0];
                this.txt_udept.Text = this.txt_contactdept.Text = row["department"].ToString();

                this.txt_utel.Text = this.txt_contacttel.Text = row["tel"].ToString();


                this.txt_udisplayname.Text = this.txt_contactname.Text = row["displayname"].ToString();
                this.hf_myemail.Value = row["email"].ToString();
            }
        }
        protected void save_Click(object sender, EventArgs e)
        {

            // createdate is stored as the server's current time in its default string format.
            string now = DateTime.Now.ToString();
            //creater
            string udept = txt_udept.Text;
            string udisplayname = txt_udisplayname.Text;
            string utel = txt_utel.Text;
            string reason = txt_reason.Text;
            string numbers = txt_num.Text;
            //time
            string starttext=txt_startdate.Text+" "+ddl_starttime.SelectedValue;
            // Each text is the date box plus a space plus the selected hour value, for example a
            // date followed by " 14:00".
            string endtext= txt_enddate.Text + " " + ddl_endtime.SelectedValue;
            DateTime starttime,endtime;
            // If either text fails to parse, the handler ends with the date-error message and
            // nothing is saved.
            try
            {
                starttime = Convert.ToDateTime(starttext);
                endtime = Convert.ToDateTime(endtext);
            }
            catch (Exception)
            {
                Helper.Result(this, "日期错误");
                return;
            }
            // The times go to the database as strings in the server's default DateTime format, not
            // as DateTime parameters.
            string begintime = starttime.ToString();
            string endtime2 = endtime.ToString();
    
            string from1 = txt_from1.Text;
            string to1 = txt_to1.Text;

            string from2 = txt_from2.Text;
            string to2 = txt_to2.Text;

            string address1 = txt_address1.Text;
            string address2 = txt_address2.Text;
            string address3 = txt_address3.Text;

            string address4 = txt_address4.Text;
            string address5 = txt_address5.Text;
            string address6 = txt_address6.Text;
            //car
            string carname = "";
            string carid ="0";
            string dusername = "";
            string duid = "0";
            string dtel = "";

            

            //Contract
            string contactname = txt_contactname.Text;
            string contactdept = txt_contactdept.Text;
            string contacttel = txt_contacttel.Text;
            string contactemail = txt_contactemail.Text;
            //Use,Special, attach
            string specialrequire = txt_specialrequire.Text;
            // The attachment path comes from a raw form field named avtor_url rather than a server
            // control. It is the empty string when that field is absent.
            string attach = Request["avtor_url"] ?? "";
            //AppUser=====================================
            int appuid = uid;
            string appusername = username;
            //Audit1=====================================
            string audit1uid  = "0";
            string audit1name = "";
            int audit1status  = 0;
            string audit1dept = "";
            //Audit2=====================================
            string audit2uid = "0";
            string audit2name = "";
            int audit2status = 0;
            string audit2dept = "";
            
            // The use type is stored by its display text, not by its value.
            string usecartype = rbl_usecartype.SelectedItem.Text;
            // Copy addresses are the applicant's own e-mail from the hidden field plus the contact
            // e-mail, joined with ";" and passed through Helper.FormatEmail.
            string ccemail = Helper.FormatEmail(hf_myemail.Value + ";" + txt_contactemail.Text);
            // Only a start that is strictly earlier than the end is accepted; equal times are
            // rejected too. In that case nothing is inserted and nothing is sent.
            if (starttime >= endtime)
            {


                Helper.Result(this, "开始时间必须小于结束时间,请重新选择时间");

            }
            else
            {

                if ((Helper.GetWebconfig("allow_apply_select_car") ?? "") == "1")
                {
                    // With car selection on, car and driver details come from raw form fields set
                    // on the client. Otherwise carid and duid stay "0" and the texts stay empty.
                    carname = Request["__carname"];
                    carid = Request["__carid"];
                    dusername = Request["__dusername"];
                    duid = Request["__duid"];
                    dtel = Request["__dtel"];
                }

                //===========================
                audit1uid = ddl_audit1.SelectedItem.Value;
                // "0" means no first-level approver. The stage is stored as already passed (status
                // 1) with the name "--". GetAuditStatus then moves on to the next stage, and
                // GetAuditCount's first count never includes the row.
                if (audit1uid == "0")
                {
                    audit1status = 1;
                    audit1name = "--";
                }
                else
                {
                    // The item text is split on '-' as department-name. For example, "Finance-Ops"
                    // gives dept "Finance" and name "Ops". With more hyphens, only the first two
                    // pieces are used.
                    audit1name = ddl_audit1.SelectedItem.Text.Split('-')[1];
                    audit1dept = ddl_audit1.SelectedItem.Text.Split('-')[0];
                }
                // The second stage follows the same rule as the first.
                audit2uid = ddl_audit2.SelectedItem.Value;
                if (audit2uid == "0")
                {
                    audit2status = 1;
                    audit2name = "--";
                }
                else
                {
                    audit2name = ddl_audit2.SelectedItem.Text.Split('-')[1];
                    audit2dept = ddl_audit2.SelectedItem.Text.Split('-')[0];
                }
                //==========================




                string sql = @"
INSERT INTO  [car_booklists]
           (

            reason
           ,createdate
           ,udept
           ,udisplayname
           ,utel
           ,numbers

           ,begintime
           ,endtime
           ,from1
           ,to1
           ,from2
           ,to2
           ,address1
           ,address2
           ,address3
           ,address4
           ,address5
           ,address6
          
           ,contactname
           ,contactdept
           ,contacttel
           ,contactemail

           ,usecartype
           ,specialrequire
           ,attach

           ,carid
           ,carname
           ,duid
           ,dusername
           ,dtel


           ,audit1status
           ,audit1uid
           ,audit1name
           ,audit1dept
           
           ,audit2status
           ,audit2uid
           ,audit2name
           ,audit2dept

           ,appuid
           ,appusername
           
           ,process
           ,ccemail
          

)
     VALUES
(

                      @reason
           ,@createdate
           ,@udept
           ,@udisplayname
           ,@utel
           ,@numbers

           ,@begintime
           ,@endtime
           ,@from1
           ,@to1
           ,@from2
           ,@to2
           ,@address1
           ,@address2
           ,@address3
           ,@address4
           ,@address5
           ,@address6
          
           ,@contactname
           ,@contactdept
           ,@contacttel
           ,@contactemail

           ,@usecartype
           ,@specialrequire
           ,@attach

           ,@carid
           ,@carname
           ,@duid
           ,@dusername
           ,@dtel


           ,@audit1status
           ,@audit1uid
           ,@audit1name
           ,@audit1dept
           
           ,@audit2status
           ,@audit2uid
           ,@audit2name
           ,@audit2dept

           ,@appuid
           ,@appusername
           
           ,@process
           ,@ccemail
          


)  ; select SCOPE_IDENTITY()

";


                // Each placeholder in the INSERT has one parameter here. The car, driver and
                // approver ids are passed as strings. process is "1", one of the values
                // GetAuditCount counts as open.
                SqlParameter[] sqlParameter = 
{
				

				new SqlParameter("@reason",reason),
                new SqlParameter("@createdate",now),
				new SqlParameter("@udept",udept),
                new SqlParameter("@udisplayname",udisplayname),
                new SqlParameter("@utel",utel),
                new SqlParameter("@numbers",numbers),

                new SqlParameter("@begintime",begintime),
                new SqlParameter("@endtime",endtime2),
                new SqlParameter("@from1",from1),
                new SqlParameter("@to1",to1),
                new SqlParameter("@from2",from2),
                new SqlParameter("@to2",to2),
                new SqlParameter("@address1",address1),
                new SqlParameter("@address2",address2),
				new SqlParameter("@address3",address3),
                new SqlParameter("@address4",address4),
                new SqlParameter("@address5",address5),
                new SqlParameter("@address6",address6),
                new SqlParameter("@contactname",contactname),
                    new SqlParameter("@contactdept",contactdept),
                    new SqlParameter("@contacttel",contacttel),
                    new SqlParameter("@contactemail",contactemail),

                new SqlParameter("@usecartype",usecartype),
				new SqlParameter("@specialrequire",specialrequire),
                
                new SqlParameter("@attach",attach),
                new SqlParameter("@carid",carid),
                new SqlParameter("@carname",carname),
                new SqlParameter("@duid",duid),
                new SqlParameter("@dusername",dusername),
                new SqlParameter("@dtel",dtel),

                new SqlParameter("@audit1status",audit1status),
				new SqlParameter("@audit1uid",audit1uid),
                new SqlParameter("@audit1name",audit1name),
                new SqlParameter("@audit1dept",audit1dept),               
				new SqlParameter("@audit2status",audit2status),
				new SqlParameter("@audit2uid",audit2uid),
                new SqlParameter("@audit2name",audit2name),
                new SqlParameter("@audit2dept",audit2dept),
                new SqlParameter("@appuid",appuid),
                new SqlParameter("@appusername",appusername),
				
                new SqlParameter("@process","1"),
                new SqlParameter("@ccemail",ccemail),
				
			};
                // The batch ends with SELECT SCOPE_IDENTITY(), so the scalar result is the new
                // request's id.
                object outId = DBHelper.Instance.ExeScalar(sql, sqlParameter);
                bool isSendMail = Helper.IsSendmail;
                bool isSendMobile = Sms.IsSendMobile;
                // Alerts are sent only when mail or SMS is on, and only one target gets them: the
                // first approver if set, else the second, else the administrators.
                if (isSendMail || isSendMobile)
                {
                    //发送邮件

                    string subject = udept + udisplayname + "申请新的用车，请及时审批 ";
                    string content = "您有新的用车申请等待审批，详见用车系统";
                    if (audit1uid != "0")//指定一级审批
                    {
                        if (isSendMail)
                        {
                            // The approver's address is looked up by uid. Each enabled channel is
                            // sent on its own, so mail and SMS can both go out.
                            string email_tmp = DBHelper.Instance.ExeScalar("   select email from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", audit1uid) }).ToString();
                            Helper.Sendmail(email_tmp, subject, content);
                        }
                        if (isSendMobile)
                        {
                            // SMS is addressed by user id here, while the administrator branch
                            // below passes a phone string.
                            Sms.SendMobile(int.Parse(audit1uid), subject);
                        }
                    }
                    else
                    {
                        if (audit2uid != "0")//指定二级但没一级审批
                        {
                            if (isSendMail)
                            {
                                string email_tmp = DBHelper.Instance.ExeScalar("   select email from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", audit2uid) }).ToString();
                                Helper.Sendmail(email_tmp, subject, content);
                            }
                            if (isSendMobile)
                            {
                                Sms.SendMobile(int.Parse(audit2uid), subject);
                            }
                        }
                        else//没有指定审批人只通知行政
                        {
                            if (isSendMail)
                            {
                                // With no approver at either stage, the request goes straight to
                                // the dispatch stage, so the administrator contacts from
                                // CarSendMail are used instead.
                                string email_tmp = CarSendMail.GetAdminEmail();
                                Helper.Sendmail(email_tmp, subject, content);
                            }
                            if (isSendMobile)
                            {
                                string phone = CarSendMail.GetAdminMobile();
                                Sms.SendMobile(phone, subject, true, false);
                            }
                        }
                    }

                }

                // The success message and the jump to mycar.aspx follow the insert whatever the
                // alert settings are.
                Helper.Result(this, "申请成功", "mycar.aspx");
            }

        }

    }



}
