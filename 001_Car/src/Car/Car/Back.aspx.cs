/*
 * Lists car bookings so the user can return a car. Bind builds one query over car_booklists. Users
 * outside the operator roles see only bookings whose duid is their own id, and the checkbox
 * narrows the list by begin time. The list binds once on first load and again whenever the pager
 * or the checkbox posts back. GetInfo chooses, per row, whether the link opens the read-only
 * detail page or the return form.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.Car
{
    public partial class Back : System.Web.UI.Page
    {
        /// <summary>
        /// Signed-in user's id, refreshed on every request before Bind filters on duid with it.
        /// </summary>
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            // Postbacks do not bind here because the pager and checkbox handlers call Bind
            // themselves.
            if (!Page.IsPostBack)
            {

                Bind();
            }

        }

        /// <summary>
        /// 是否归还用车
        /// </summary>
        /// <param name="isbacks"></param>
        /// <param name="id"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string GetInfo(object isbacks, object id, object dt)
        {
           

            // An isback of "1" means the car is back, so the link goes to the detail view. Any
            // other value, including 0 or an empty value, links to the return form and adds the
            // navigate-right class.
            if (isbacks.ToString() == "1")
            {

                return " href=back_detail.aspx?id=" + id;
            }

            return "  class=mui-navigate-right href=Back_AddEdit.aspx?id=" + id;
        }



        public void Bind()
        {
            string sql = " select id, isback, udept, udisplayname, begintime, endtime, reason, process, appusername,backnote from car_booklists where carid>0 ";

            // id > 0 in the base query is always true-ish for real cars; this condition is what
            // limits ordinary users to bookings assigned to them as driver.
            if (!UserHelper.IsInAnyRoles(ConstVar.Operator))
            {
                // 只显示本人信息 
                sql += " and duid=" + uid;

            }

            

            // When checked, only bookings that begin two days back or later are kept. For example,
            // if it is now the 10th at 09:00, the cutoff is the 8th at 09:00. The date is
            // concatenated as text in the server's default format.
            if (cb_showall.Checked) {
                sql += " and begintime>='" + DateTime.Now.AddDays(-2) + "'";
            }

           
            sql += " order by id desc ";

            this.lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
            this.lv_lists.DataBind();
        }

        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The pager is reset to the new start row before rebinding. Bind re-runs the full
            // query each time, and the pager slices the result set.
            DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();
        }

        protected void cb_showall_CheckedChanged(object sender, EventArgs e)
        {

            Bind();
        }
    }
}
