/*
 * Cancels the car booking given by the query-string id. Page_Load reads the booking on every
 * request and keeps the applicant's id, name and CC list in ViewState for the click handler. It
 * sends the user to the deny page unless they are the applicant or in the operator role.
 * Button1_Click blocks non-operators once audit3status is non-zero. It then clears the vehicle and
 * driver fields, sets process to 2 or 4, optionally mails the CC list, and alerts before moving to
 * mycar.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;


namespace Car.Car
{
    public partial class Delete : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the booking id parsed from the query string; it is read again on every request,
        /// including postbacks.
        /// </summary>
        private int id = 0;
        public int uid = 0;
        /// <summary>
        /// True when the current user is in the ConstVar.Operator role(s); operators may cancel
        /// other people's bookings and bookings that already have a car assigned.
        /// </summary>
        public bool isadmin = false;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or non-numeric id makes int.Parse throw before any check runs.
            id = int.Parse(Request.QueryString["id"]);
            uid = UserHelper.GetUserId;

            isadmin = UserHelper.IsInAnyRoles(ConstVar.Operator);

          
 
            if (!Page.IsPostBack)
            {
                InitUser();
            }

            // 每次请求（包括回发）都按当前 id 读取申请并检查权限
            DataSet ds = DBHelper.Instance.ExeDataSet("select * from car_booklists where id=" + id);

            // For an unknown id the cancel button is hidden and the permission check is skipped,
            // so nothing can be submitted.
            if (ds.Tables[0].Rows.Count <= 0)
            {
                Button1.Visible = false;
                return;
            }

            DataRow dr = ds.Tables[0].Rows[0];



            // Page_Load runs before the button's click event, so these entries are refreshed from
            // the database just before Button1_Click reads them.
            ViewState["appuid"] = dr["appuid"].ToString();
            ViewState["appusername"] = dr["appusername"].ToString();
            ViewState["ccemail"] = dr["ccemail"].ToString();


            // A user who is neither the applicant nor an operator is redirected; passing true ends
            // the response, so the rest of the page never runs.
            if (int.Parse(dr["appuid"].ToString()) != uid)
            {
                if (!isadmin)
                {
                    Response.Redirect("../deny.aspx", true);
                }
            }
      
        }

        public void InitUser()
        {
            // Puts the current user's email into the hidden field; if the user has no row, the
            // field keeps its markup value.
            DataTable dt = UsersHelper.GetUserInfoById(UserHelper.GetUserId);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                hf_myemail.Value = dr["email"].ToString();
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string cc = "";
            if (ViewState["ccemail"] != null)
            {
                cc = ViewState["ccemail"].ToString();
            }


            string operuser = UserHelper.GetUserName;

            // Process becomes 2 when the applicant cancels their own booking and 4 when someone
            // else cancels it; DailyView hides both values.
            int process=2;
            if (uid == int.Parse(ViewState["appuid"].ToString()))
            {
                process = 2;
            }
            else
            {
                process = 4;
            }

            // audit3status is read fresh at click time, so a car assignment made after the page
            // was opened still blocks non-operators.
            int status = int.Parse(DBHelper.Instance.ExeScalar(" select audit3status from car_booklists where id=" + id).ToString());

            if (status != 0)
            {
                if(!isadmin)
                {
                    Helper.Result(this, "行政已经分配车辆无法自行取消，如需取消请联系管理员");
                    return;
                }
            }

            // Setting carid to -1 is what the details page shows as a cancelled booking and what
            // the print page refuses to print.
            DBHelper.Instance.ExeNonquery(" update car_booklists set  carid=-1, carname='',carnum='',carcolor='',duid=-1,dusername='',dtel='',  process=" + process + " where id=" + id);
            

            string Subject = "[Cancel CarID:" + id + "]" + operuser + "取消了用车申请";
            // Mail goes out only when Helper.IsSendmail is set. Any exception from formatting or
            // sending is caught, so a mail failure does not undo or block the cancellation already
            // saved.
            if (Helper.IsSendmail)
            {
                try
                {
                    cc = Helper.FormatEmail(cc);
                    Helper.Sendmail(cc, Subject, Subject + "；请见用车申请网站。");

                }
                catch
                {

                }
            }

            // The alert and the redirect to mycar.aspx happen in the browser after this response
            // has loaded.
            this.Page.RegisterClientScriptBlock("news", "<script>alert('操作成功');window.location='mycar.aspx';</script>");
        }
    }
}
