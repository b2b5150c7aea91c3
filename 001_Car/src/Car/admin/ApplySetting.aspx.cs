/*
 * Admin toggle for the allow_apply_select_car setting. On first load the box is checked only when
 * the setting is "1"; a missing key leaves it unchecked. Each change writes "1" or "0" back
 * through Helper.UpdateWebconfig and reports success.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.admin
{
    public partial class ApplySetting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The key's presence is checked straight from WebConfigurationManager, so
                // Helper.GetWebconfig is read only when the key exists.
                if (System.Web.Configuration.WebConfigurationManager.AppSettings["allow_apply_select_car"] == null)
                {
                    cb_allow_select_car.Checked = false;
                    return;
                }


                if (Helper.GetWebconfig("allow_apply_select_car").ToString() == "1")
                {
                    cb_allow_select_car.Checked = true;
                }
                else
                {
                    cb_allow_select_car.Checked = false;

                }
            }

        }
        protected void cb_allow_select_car_CheckedChanged(object sender, EventArgs e)
        {
            // The change is saved as soon as the event fires; no separate save step is needed.
            Helper.UpdateWebconfig("allow_apply_select_car", cb_allow_select_car.Checked ? "1" : "0");
            Helper.Result(Page, "操作成功");
        }
    }
}
