/*
 * Lists the kf records of the driver given by the uid in the query string and adds new ones. The
 * first load defaults the date box to today and binds the repeater newest first (id descending).
 * The button inserts the driver id, date, text and current user, then reloads the same URL so the
 * new entry appears.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Car.Car
{
    public partial class Driver_Kf : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.txt_kfdate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                // A missing or non-numeric uid makes int.Parse throw.
                string sql = "  select * from drivers_kf where duid=" + int.Parse(Request.QueryString["uid"])+" order by id desc "; ;
                this.rpt_kf.DataSource = DBHelper.Instance.ExeDataSet(sql);
                this.rpt_kf.DataBind();
            }
        }

        protected void btn_addkf_Click(object sender, EventArgs e)
        {
            string sql = "insert into drivers_kf(duid,kfdate,kf,uid,username) values (@duid,@kfdate,@kf,@uid,@username)";
            SqlParameter[] _parameters = new SqlParameter[] { 
                             
			new SqlParameter("@duid",Request.QueryString["uid"]),
			new SqlParameter("@kfdate",this.txt_kfdate.Text),
			new SqlParameter("@kf",this.txt_kf.Text),
                new SqlParameter("@uid",UserHelper.GetUserId),
			new SqlParameter("@username",UserHelper.GetUserName),                            
            };

            DBHelper.Instance.ExeNonquery(sql, _parameters);


            // Redirecting to RawUrl reloads the page with the same uid, which rebinds the list on
            // a fresh GET.
            Helper.Result(this, "操作成功", Request.RawUrl);
        }
    }
}
