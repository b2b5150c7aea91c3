/*
 * SMS settings page. It inherits AdmBase, so the administrator check runs on init. First load
 * fills the form from four settings. Update writes all four back through Helper.UpdateWebconfig.
 * Save calls Update and reports success. Test calls Update first and then sends a message to the
 * number typed in txt_testemail.
 */
using System;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;

namespace Helpdesk.Admin
{
    public partial class Config_Msg : AdmBase
    {
        public string xmlpath = "~/app_data/msg.xml";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Checked only when issendmobile is "1"; any other value leaves it unchecked.
                cb_issendmsg.Checked = Helper.GetWebconfig("issendmobile").ToString() == "1" ? true : false;

                txt_username.Text = Helper.GetWebconfig("mobile_account").ToString();

                txt_pwd.Text = Helper.GetWebconfig("mobile_password").ToString();

                txt_url.Text = Helper.GetWebconfig("mobile_url").ToString();


            }
        }


        public void Update()
        {

            // Writes "1" or "0" so that the check above reads it back.
            Helper.UpdateWebconfig("issendmobile", cb_issendmsg.Checked ? "1" : "0");


            Helper.UpdateWebconfig("mobile_account", txt_username.Text);
            Helper.UpdateWebconfig("mobile_password", txt_pwd.Text);
            Helper.UpdateWebconfig("mobile_url", txt_url.Text);
        }
        protected void save_Click(object sender, EventArgs e)
        {
            this.Update();
            Helper.Result(Page, "操作成功");
        }
        protected void test_Click(object sender, EventArgs e)
        {
            Update();
            // The message body is the current minute as text, for example "37" at 10:37.
            Sms.SendMobile(txt_testemail.Text, DateTime.Now.Minute.ToString(), true, true);
            Helper.Result(Page, "系统已经发送短信，请检查手机短信");
        }
    }
}
