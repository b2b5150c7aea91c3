/*
 * Records a second-level approver's decision on a car booking. Page_Load admits only Audit-role
 * users and stores their identity, which the submit handler writes into the audit2 columns with
 * the server date. An approval notifies the administrator by email and SMS. A rejection notifies
 * the applicant through the booking's ccemail and contacttel. A script then closes the hosting
 * dialog.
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
public class Audit2_Audit : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected RadioButtonList ddl_totalpoint;
    protected TextBox txt_note;
    protected Button btnSubmit;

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
            // Redirect ends the request, so unauthorised users never reach the submit handler.
            Response.Redirect("../deny.aspx");
        }
        
    }


    protected void btnSubmit_Click(object sender, EventArgs e)
    {

        // int.Parse throws if the id query value is missing or not numeric.
        int id = int.Parse(Request.QueryString["id"]); ;
        string note = txt_note.Text;


        SqlParameter[] paras = new SqlParameter[7] {

            new SqlParameter("@id",id),
           new SqlParameter("@audit2date",System.DateTime.Now),

            new SqlParameter("@audit2status",ddl_totalpoint.SelectedItem.Value),
            new SqlParameter("@audit2note",note),

            new SqlParameter("@audit2name",username),
            new SqlParameter("@audit2uid",uid),

		new SqlParameter("@audit2dept",dept)

        };
        string sql = @" update car_booklists set  
                     audit2date=getdate(), 
                     audit2status=@audit2status,audit2note=@audit2note,
                     audit2name=@audit2name,audit2uid=@audit2uid,audit2dept=@audit2dept
                     where id=@id";
        DBHelper.Instance.ExeNonquery(sql, paras);

        if (Helper.IsSendmail)
        {
            // Unlike the first level, approval here goes straight to the administrator. The
            // dispatch list selects bookings whose audit2status is 1, so an approved booking
            // appears there next.
            if (ddl_totalpoint.SelectedItem.Value == "1")  // 发给管理员
            {
                string adminemail = CarSendMail.GetAdminEmail();
                Helper.Sendmail(adminemail, "分配用车申请", "分配用车申请，详见用车系统");
            }
            else
            {
                // Rows[0] assumes the booking row exists; a missing id throws here.
                DataRow dr = DBHelper.Instance.ExeDataSet(@"  select ccemail from car_booklists where id=" + id).Tables[0].Rows[0];
                string email = dr["ccemail"].ToString();
                Helper.Sendmail(email, "审批拒绝通知", "您的申请用车已经被拒绝，详见用车系统");
            }

        }


        if (Sms.IsSendMobile)
        {
            if (ddl_totalpoint.SelectedItem.Value == "1")  // 发给管理员
            {
                string adminMobile = CarSendMail.GetAdminMobile();
                Sms.SendMobile(adminMobile, "有新用车等待派车，详见用车系统", true, false);
            }
            else
            {
                DataRow dr = DBHelper.Instance.ExeDataSet(@"  select contacttel from car_booklists where id=" + id).Tables[0].Rows[0];
                string mobile = dr["contacttel"].ToString();
                Sms.SendMobile(mobile, "您的申请用车已经被拒绝，详见用车系统", true, false);
            }

        }


        // Hides the parent page's _a_ plus id element and closes the layer dialog hosting this
        // page.
        string saveclientscript = "<script>  parent.document.getElementById('_a_"+id+"').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
        this.Page.RegisterClientScriptBlock("exess", saveclientscript);
    }
}
}
