/*
 * Records a first-level approver's decision on a car booking and notifies the next party.
 * Page_Load admits only users in the Audit role and captures their id, name and department. The
 * submit handler writes these into the booking's audit1 columns, using the server's current date.
 * After the update, optional email and SMS notices go onward to the second-level approver or
 * administrator on approval, or back to the applicant on rejection. A script then closes the
 * dialog that hosts this page in the parent window.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Car;
using System.Data.SqlClient;
using System.Data;

namespace Car.Car
{
public class Audit1_Audit : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected RadioButtonList ddl_totalpoint;
    protected TextBox txt_note;
    protected Button btnSubmit;

    /// <summary>
    /// Filled in Page_Load for authorised users and read by btnSubmit_Click on the same request.
    /// </summary>
    public int uid = 0;
    public string username = "";

	public string dept="";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (UserHelper.IsInAnyRoles(ConstVar.Audit))
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            dept = UserHelper.GetDeptname;
        }
        else
        {
            // Redirect ends the request, so the submit handler never runs for users outside the
            // Audit role.
            Response.Redirect("../deny.aspx");
        }
        
    }


    protected void btnSubmit_Click(object sender, EventArgs e)
    {

        // The booking id comes from the query string; int.Parse throws if it is missing or not a
        // number.
        int id = int.Parse(Request.QueryString["id"]);
        string note = txt_note.Text;


        SqlParameter[] paras = new SqlParameter[6] {

            new SqlParameter("@id",id),

            new SqlParameter("@audit1status",ddl_totalpoint.SelectedItem.Value),
            new SqlParameter("@audit1note",note),

            new SqlParameter("@audit1name",username),
            new SqlParameter("@audit1uid",uid),

            new SqlParameter("@audit1dept",dept)

        };
        string sql = @" update car_booklists set  
                     audit1date=getdate(), 
                     audit1status=@audit1status,audit1note=@audit1note,
                     audit1name=@audit1name,audit1uid=@audit1uid,audit1dept=@audit1dept
                     where id=@id";
        DBHelper.Instance.ExeNonquery(sql, paras);

        if (Helper.IsSendmail)
        {
            // Any selected value other than "1" is treated as a rejection.
            if (ddl_totalpoint.SelectedItem.Value == "1")
            {
                // Rows[0] assumes the booking exists. The left join still yields a row when
                // audit2uid matches no user, and the email is then empty.
                DataRow dr = DBHelper.Instance.ExeDataSet(@"  select  audit2status, audit2uid, email from car_booklists left join users_users on car_booklists.audit2uid=users_users.uid where car_booklists.id=" + id).Tables[0].Rows[0];
                // A second-level status still at 0, which the second-level list treats as pending,
                // means that approver is asked next. Otherwise the notice goes to the address from
                // CarSendMail.GetAdminEmail.
                if (dr["audit2status"].ToString() == "0")  // 发给二级审批人
                {
                    string email = dr["email"].ToString();
                    Helper.Sendmail(email, "用车申请审批", "分配用车申请，详见用车系统");
                }
                else  // 发给管理员
                {
                    string adminemail = CarSendMail.GetAdminEmail();
                    Helper.Sendmail(adminemail, "分配用车申请", "分配用车申请，详见用车系统");
                }
            }
            else
            {
                DataRow dr = DBHelper.Instance.ExeDataSet(@"  select ccemail from car_booklists where id=" + id).Tables[0].Rows[0];
                string email = dr["ccemail"].ToString();
                Helper.Sendmail(email, "审批拒绝通知", "您的申请用车已经被拒绝，详见用车系统");
            }

        }


        // The SMS branch repeats the same routing, using the tel and contacttel columns instead of
        // email.
        if (Sms.IsSendMobile)
        {
            if (ddl_totalpoint.SelectedItem.Value == "1")
            {
                DataRow dr = DBHelper.Instance.ExeDataSet(@"  select  audit2status, audit2uid, tel from car_booklists left join users_users on car_booklists.audit2uid=users_users.uid where car_booklists.id=" + id).Tables[0].Rows[0];
                if (dr["audit2status"].ToString() == "0")  // 发给二级审批人
                {
                    string mobile = dr["tel"].ToString();
                    Sms.SendMobile(mobile, "有新用车等待审批，详见用车系统", true, false);
                }
                else  // 发给管理员
                {
                    string adminMobile = CarSendMail.GetAdminMobile();
                    Sms.SendMobile(adminMobile, "有新用车等待审批，详见用车系统", true, false);
                }
            }
            else
            {
                DataRow dr = DBHelper.Instance.ExeDataSet(@"  select contacttel from car_booklists where id=" + id).Tables[0].Rows[0];
                string mobile = dr["contacttel"].ToString();
                Sms.SendMobile(mobile, "您的申请用车已经被拒绝，详见用车系统", true, false);
            }

        }


        // Hides the parent page's element named _a_ plus the id, for example _a_42, and closes the
        // layer dialog this page runs in.
        string saveclientscript = "<script>  parent.document.getElementById('_a_"+id+"').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
        this.Page.RegisterClientScriptBlock("exess", saveclientscript);
    }
}
}
