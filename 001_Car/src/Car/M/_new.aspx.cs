/*
 * Handles a new car booking request. On first load it fills the applicant and contact fields from
 * the signed-in user's record and fills the reviewer lists. When the allow_apply_select_car
 * setting is "1", it also fills a car list whose values pack car and driver details. On submit,
 * save_Click stores any uploaded files through SaveAttach and reads the posted start and end
 * times, rejecting a start that is not before the end. It then unpacks the chosen car and
 * reviewers, inserts one car_booklists row with process 1, and notifies by email and/or mobile
 * message, as configured, the first reviewer, else the second, else the administrators.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.IO;
using System.Data.SqlClient;

namespace Car.M
{
    public class New : System.Web.UI.Page
    {
        protected HiddenField hf_myemail;
        protected TextBox txt_udept;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txt_reason;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txt_udisplayname;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox txt_utel;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected TextBox txt_from1;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected TextBox txt_to1;
        protected RequiredFieldValidator RequiredFieldValidator6;
        protected TextBox txt_from2;
        protected TextBox txt_to2;
        protected PlaceHolder ph_cartype;
        protected RadioButtonList rbl_usecartype;
        protected PlaceHolder ph_apply_select_car;
        protected DropDownList ddl_car;
        protected TextBox txt_contactname;
        protected TextBox txt_contactdept;
        protected TextBox txt_contacttel;
        protected PlaceHolder ph_email;
        protected TextBox txt_contactemail;
        protected TextBox txt_specialrequire;
        protected DropDownList ddl_audit1;
        protected RequiredFieldValidator rq1;
        protected DropDownList ddl_audit2;
        protected RequiredFieldValidator rv2;
        protected DropDownList ddl_audit3;
        protected Button btn_submit;

        /// <summary>
        /// uid and username are instance fields, so they start empty on every request; Page_Load
        /// sets them before any event handler such as save_Click reads them.
        /// </summary>
        public int uid = 0;
        public string username = "";
        /// <summary>
        /// initdt1 and initdt2 are filled only on the first load, so on a postback they remain
        /// empty strings.
        /// </summary>
        public string initdt1 = "";
        public string initdt2 = "";


        /// <summary>
        /// The user is read on every request, but the lists are bound only on the first load;
        /// rebinding on a postback would reset the reviewer and car choices the user posted back.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            if (!this.Page.IsPostBack)
            {
                // The "HH:00" format truncates to the hour, so at 14:37 initdt1 shows 14:00 and
                // initdt2 shows 17:00. The three hours are added before formatting, so after 21:00
                // initdt2 rolls into the next day.
                initdt1 = DateTime.Now.ToString("yyyy-MM-dd HH:00");
                initdt2 = DateTime.Now.AddHours(3).ToString("yyyy-MM-dd HH:00");

                // The ?? "" makes a missing setting count as off, the same as any value other than
                // "1".
                if ((Helper.GetWebconfig("allow_apply_select_car") ?? "") == "1")
                {
                    ph_apply_select_car.Visible = true;

                    // Each option value has the form "id$uid$displayname$tel". The left join keeps
                    // cars without a driver, and isnull turns their driver fields into '0' and
                    // empty strings so that save_Click can still split them into four parts.
                    var sql_car = @" select CONVERT(nvarchar(100), id)+'$'+ isnull( CONVERT(nvarchar(100), uid),'0')+'$'+ isnull( CONVERT(nvarchar(100), displayname),'') +'$'+isnull( CONVERT(nvarchar(100), tel),'') as id, carname from car_lists left join users_users on car_lists.duid=users_users.uid ";

                    this.ddl_car.DataSource = DBHelper.Instance.ExeDataSet(sql_car);
                    this.ddl_car.DataTextField = "carname";
                    this.ddl_car.DataValueField = "id";
                    this.ddl_car.DataBind();
                }

                CarHelper.BindAuditUser(this.ddl_audit1);
                CarHelper.BindAuditUser(this.ddl_audit2);

                InitUser();

            }
        }

        /// <summary>
        /// Copies department, phone, name and email into both the applicant fields and the editable
        /// contact fields. If the user has no row, all of them stay empty. hf_myemail keeps the
        /// user's own email across postbacks, so save_Click can still copy it even if the contact
        /// email box is edited.
        /// </summary>
        public void InitUser()
        {

            var dt = UsersHelper.GetUserInfoById(uid);
            if (dt.Rows.Count > 0)
            {
                var dr = dt.Rows[0];
                this.txt_udept.Text = this.txt_contactdept.Text = dr["department"].ToString();

                this.txt_utel.Text = this.txt_contacttel.Text = dr["tel"].ToString();

                this.txt_udisplayname.Text = this.txt_contactname.Text = dr["displayname"].ToString();

                this.txt_contactemail.Text = this.hf_myemail.Value = dr["email"].ToString();
            }
        }

        /// <summary>
        /// Returns an HTML fragment of links to the stored uploads, or an empty string when no file
        /// was posted or none had an allowed extension.
        /// </summary>
        public string SaveAttach()
        {

            StringBuilder sb = new StringBuilder();
            // allow_ext is one string read from app_data/allow_ext.xml. The check below tests
            // whether the extension occurs anywhere in it as a substring.
            var allow_ext = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();

            // The path is relative to this page's folder, and uploads are grouped into one folder
            // per month, named in the form yyyy-MM.
            var fileDir = @"../uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
            var physicalDir = System.Web.HttpContext.Current.Server.MapPath(fileDir);
            if (!System.IO.Directory.Exists(physicalDir))
            {
                System.IO.Directory.CreateDirectory(physicalDir);
            }

            var files = System.Web.HttpContext.Current.Request.Files;
            var fileslen = files.Count;
            // The loop walks every file in the request, not only one upload control.
            for (int i = 0; i < fileslen; i++)
            {
                var f = System.Web.HttpContext.Current.Request.Files[i];
                // A file input left empty still posts an entry with an empty file name; such
                // entries are skipped.
                if (f.FileName != "")
                {
                    var filename = System.IO.Path.GetFileName(f.FileName);
                    var ext = System.IO.Path.GetExtension(f.FileName).ToLower();
                    // Storing under a new GUID plus the lower-cased extension keeps client file
                    // names off the disk and avoids clashes. The original name appears only as the
                    // link text.
                    var filenamenew = System.Guid.NewGuid().ToString() + ext;

                    // ext includes the leading dot, for example ".pdf", and that is the text
                    // searched for in allow_ext.
                    if (allow_ext.Contains(ext))
                    {
                        f.SaveAs(Server.MapPath(fileDir + filenamenew));
                        // The URL and the original file name are encoded for an attribute and for
                        // element text respectively. Each link is preceded by a space, so several
                        // links sit side by side.
                        sb.Append(" <a href=\"" + HttpUtility.HtmlAttributeEncode(fileDir + filenamenew) + "\">" + HttpUtility.HtmlEncode(filename) + "</a>");
                    }
                }
            }
            return sb.ToString();

        }

        /// <summary>
        /// Collects the form values, validates the dates, unpacks the car and reviewer choices,
        /// inserts the booking and sends notifications, in that order. Any early return shows a
        /// message and inserts nothing.
        /// </summary>
        protected void save_Click(object sender, EventArgs e)
        {
            var createdate = DateTime.Now.ToString();

            var udept = this.txt_udept.Text;
            var udisplayname = this.txt_udisplayname.Text;
            var utel = this.txt_utel.Text;
            var reason = this.txt_reason.Text;
            // numbers comes from the raw form field "total", not from a server control, and is
            // passed through exactly as posted.
            var numbers = Request["total"];

            var from1 = this.txt_from1.Text;
            var to1 = this.txt_to1.Text;

            var from2 = this.txt_from2.Text;
            var to2 = this.txt_to2.Text;

            // The address fields are always stored empty. The car and driver fields keep "0" or an
            // empty string unless a car is chosen further down.
            var address1 = "";
            var address2 = "";
            var address3 = "";
            var address4 = "";
            var address5 = "";
            var address6 = "";

            var carid = "0";
            var carname = "";
            var duid = "0";
            var dusername = "";
            var dtel = "";

            var contactname = this.txt_contactname.Text;
            var contactdept = this.txt_contactdept.Text;
            var contacttel = this.txt_contacttel.Text;
            var contactemail = this.txt_contactemail.Text;

            var specialrequire = this.txt_specialrequire.Text;
            // attach holds the HTML from SaveAttach and is stored as-is in the attach column.
            var attach = this.SaveAttach();

            //审批1部分
            int appuid = uid;
            string appusername = username;

            var audit1uid = "0";
            var audit1name = "";
            int audit1status = 0;
            var audit1dept = "";

            var audit2uid = "0";
            var audit2name = "";
            int audit2status = 0;
            var audit2dept = "";
            //审批1部分

            var usecartype = this.rbl_usecartype.SelectedItem.Text;


            // ccemail joins the user's own email and the contact email with ';' before FormatEmail
            // processes the combined string.
            var ccemail = Helper.FormatEmail(hf_myemail.Value + ";" + this.txt_contactemail.Text);

            DateTime dt1;
            DateTime dt2;

            try
            {
                // The booking times come from the posted dt1 and dt2 fields, not from the text
                // boxes. A missing field or unparsable text makes Parse throw, and the catch shows
                // the date error and stops before anything is inserted.
                dt1 = DateTime.Parse(Request["dt1"]);
                dt2 = DateTime.Parse(Request["dt2"]);
            }
            catch (Exception)
            {
                Helper.Result(this, "日期错误");
                return;
            }

            // begintime and endtime are stored as strings formatted by the server's current
            // culture.
            var begintime = dt1.ToString();
            var endtime = dt2.ToString();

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
            // Equal times are rejected as well, so 09:00 to 09:00 fails here. This check runs
            // after the SQL text is built but before any parameter is made.
            if (dt1 >= dt2)
            {

                Helper.Result(this, "开始时间必须小于结束时间,请重新选择时间");

                return;
            }

            // The same setting is checked again. When it is off, or the car list is empty so that
            // SelectedItem is null, carid and duid stay "0".
            if ((Helper.GetWebconfig("allow_apply_select_car") ?? "") == "1")
            {
                if (this.ddl_car.SelectedItem != null)
                {
                    carname = this.ddl_car.SelectedItem.Text;
                    var selectcarvalue = this.ddl_car.SelectedItem.Value;
                    // For example, the value "12$5$Driver$1234" gives carid "12", duid "5",
                    // dusername "Driver" and dtel "1234".
                    var selectids = selectcarvalue.Split('$');
                    carid = selectids[0];
                    duid = selectids[1];
                    dusername = selectids[2];
                    dtel = selectids[3];
                }
            }

            // A value of "0" means no first reviewer was chosen. That stage is then stored with
            // status 1 and the name "--", and the notification step below moves on to the second
            // reviewer.
            audit1uid = this.ddl_audit1.SelectedItem.Value;
            if (audit1uid == "0")
            {
                audit1status = 1;
                audit1name = "--";
            }
            else
            {
                // The option text is expected to have the form "Department-Name". For example,
                // "Ops-Reviewer" gives department "Ops" and name "Reviewer".
                audit1name = this.ddl_audit1.SelectedItem.Text.Split('-')[1];
                audit1dept = this.ddl_audit1.SelectedItem.Text.Split('-')[0];
            }

            audit2uid = this.ddl_audit2.SelectedItem.Value;
            if (audit2uid == "0")
            {
                audit2status = 1;
                audit2name = "--";
            }
            else
            {
                audit2name = this.ddl_audit2.SelectedItem.Text.Split('-')[1];
                audit2dept = this.ddl_audit2.SelectedItem.Text.Split('-')[0];
            }

            // Every value reaches the INSERT through a parameter whose name matches its VALUES
            // placeholder. The new booking starts with process "1".
            var pars = new SqlParameter[]{
                new SqlParameter("@reason", reason),
                new SqlParameter("@createdate", createdate),
                new SqlParameter("@udept", udept),
                new SqlParameter("@udisplayname", udisplayname),
                new SqlParameter("@utel", utel),
                new SqlParameter("@numbers", numbers),

                new SqlParameter("@begintime", begintime),
                new SqlParameter("@endtime", endtime),
                new SqlParameter("@from1", from1),
                new SqlParameter("@to1", to1),
                new SqlParameter("@from2", from2),
                new SqlParameter("@to2", to2),
                new SqlParameter("@address1", address1),
                new SqlParameter("@address2", address2),
                new SqlParameter("@address3", address3),
                new SqlParameter("@address4", address4),
                new SqlParameter("@address5", address5),
                new SqlParameter("@address6", address6),

                new SqlParameter("@contactname", contactname),
                new SqlParameter("@contactdept", contactdept),
                new SqlParameter("@contacttel", contacttel),
                new SqlParameter("@contactemail", contactemail),

                new SqlParameter("@usecartype", usecartype),
                new SqlParameter("@specialrequire", specialrequire),
                new SqlParameter("@attach", attach),

                new SqlParameter("@carid", carid),
                new SqlParameter("@carname", carname),
                new SqlParameter("@duid", duid),
                new SqlParameter("@dusername", dusername),
                new SqlParameter("@dtel", dtel),


                new SqlParameter("@audit1status", audit1status),
                new SqlParameter("@audit1uid", audit1uid),
                new SqlParameter("@audit1name", audit1name),
                new SqlParameter("@audit1dept", audit1dept),
                
                new SqlParameter("@audit2status", audit2status),
                new SqlParameter("@audit2uid", audit2uid),
                new SqlParameter("@audit2name", audit2name),
                new SqlParameter("@audit2dept", audit2dept),

                new SqlParameter("@appuid", appuid),
                new SqlParameter("@appusername", appusername),
                
                new SqlParameter("@process", "1"),
                new SqlParameter("@ccemail", ccemail)
           };

            // The batch ends with SCOPE_IDENTITY(), so the scalar returned is the identity value
            // of the row just inserted.
            var id = DBHelper.Instance.ExeScalar(sql, pars);
            bool isSendmail = Helper.IsSendmail;
            bool isSendMobile = Sms.IsSendMobile;
            // When neither email nor mobile sending is enabled, no one is notified and the success
            // message still appears.
            if (isSendmail == true || isSendMobile == true)
            {
                var subject = udept + udisplayname + "申请新的用车，请及时审批 ";
                var body = "您有新的用车申请等待审批，详见用车系统";

                // Only one group is notified: the first reviewer if one is set, otherwise the
                // second, otherwise the administrators.
                if (audit1uid != "0")
                { //给一审人发送邮件                    
                    if (isSendmail)
                    {
                        // The reviewer's email is looked up by uid at send time, not taken from
                        // the list text.
                        var aemail = DBHelper.Instance.ExeScalar("   select email from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", audit1uid) }).ToString();
                        Helper.Sendmail(aemail, subject, body);
                    }

                    // The reviewer value is parsed to int here; it is never "0" inside this
                    // branch.
                    if (isSendMobile)
                        Sms.SendMobile(int.Parse(audit1uid), subject);
                }
                else if (audit2uid != "0")
                {
                    //给二审人发送邮件
                    if (isSendmail)
                    {
                        var aemail = DBHelper.Instance.ExeScalar("   select email from users_users where uid=@uid", new SqlParameter[] { new SqlParameter("@uid", audit2uid) }).ToString();
                        Helper.Sendmail(aemail, subject, body);
                    }

                    if (isSendMobile)
                        Sms.SendMobile(int.Parse(audit2uid), subject);
                }
                else
                {//给管理员发送邮件
                    if (isSendmail)
                    {
                        // With no reviewer chosen at all, the request goes to the administrator
                        // address from CarSendMail.
                        var toemail = CarSendMail.GetAdminEmail();
                        Helper.Sendmail(toemail, subject, body);
                    }

                    if (isSendMobile)
                    {
                        var phone = CarSendMail.GetAdminMobile();
                        Sms.SendMobile(phone, subject, true, false);
                    }
                }
            }

            // Helper.Result is given mycar.aspx along with the success message.
            Helper.Result(this, "申请成功", "mycar.aspx");
        }
    }

}
