/*
 * Records a location reported by the client. lat, lng and the URL-decoded address come from the
 * request, and the user id and name come from the current user. The database stamps adddate with
 * getdate(), and missing request values are stored as empty strings.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Web.Mail;
using System.Data.SqlClient;

namespace Car.m.ajax
{
    public class updatelocation : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string lat = Request["lat"];
            string lng = Request["lng"];
            int uid = UserHelper.GetUserId;
            string username = UserHelper.GetUserName;
            string address = Server.UrlDecode(Request["address"]);

            SqlParameter[] parms = new SqlParameter[] {
            new SqlParameter("@lat", lat ?? ""),
            new SqlParameter("@lng", lng ?? ""),
            new SqlParameter("@uid", uid),
            new SqlParameter("@username", username ?? ""),
            new SqlParameter("@address", address ?? "")
            };
            DBHelper.Instance.ExeNonquery(@"insert into locations (lat,lng,uid,username,address,adddate) values (@lat,@lng,@uid,@username,@address,getdate());", parms);
        }
    }
}
