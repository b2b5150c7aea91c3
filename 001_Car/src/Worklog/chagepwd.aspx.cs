using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog
{
    public partial class chagepwd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btn_submit_Click(object sender, EventArgs e)
        {
            int uid = int.Parse(Session["uid"].ToString());
            string code = Session["code"].ToString();
            string newpwd = pwd.Text;
            
            
            string sql = "  update users_users set password=@password where uid=@uid";

            DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@password", Helper.Encrypt(newpwd)), new SqlParameter("@uid", uid) });
            
            Session["code"] = null;
            Session["uid"] = null;
            Helper.Result(this, "修改成功");
        }
    }
}
