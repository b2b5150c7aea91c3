/*
 * Sets a new password for the user whose uid is held in the session. This happens only when the
 * session code is present and equals the session checkcode. The password is stored through
 * Helper.Encrypt.
 */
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
            // 只有在找回密码页输入了正确验证码后才能修改
            if (Session["code"] == null || Session["uid"] == null || Session["code"].ToString() != Convert.ToString(Session["checkcode"]))
            {
                Helper.Result(this, "验证码失效，请重新获取");
                return;
            }
            int uid = int.Parse(Session["uid"].ToString());
            string newpwd = pwd.Text;
            
            
            string sql = "  update users_users set password=@password where uid=@uid";

            DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@password", Helper.Encrypt(newpwd)), new SqlParameter("@uid", uid) });
            
            // Clearing all three values makes the check above fail on any later submit until a new
            // code is set in the session.
            Session["code"] = null;
            Session["uid"] = null;
            Session["checkcode"] = null;
            Helper.Result(this, "修改成功");
        }
    }
}
