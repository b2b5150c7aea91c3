/*
 * Records maintenance entries for a car and lists them in a grid whose data source limits
 * non-admin users to their own entries. On first load it fills the car list, prefills the operator
 * name and today's date, and renders clickable type and amount shortcuts read from a text file.
 * Adding a record inserts one row from the form and rebinds the grid so the new row appears.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace Car.Car
{
    public partial class CarMaintain : System.Web.UI.Page
    {
        public int uid = 0;
        /// <summary>
        /// True for users holding any of the three admin roles; sds_Selecting reads it on each
        /// select.
        /// </summary>
        public bool isadminmgr = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            isadminmgr = UserHelper.IsInAnyRoles("Administrators;Admin Operator;Admin Manager");
            if (!Page.IsPostBack)
            {
                // AppendDataBoundItems keeps the placeholder item, which has an empty value and is
                // added first, ahead of the bound cars.
                ddl_car.AppendDataBoundItems = true;
                ddl_car.Items.Add(new ListItem("==请选择车辆==", ""));
                ddl_car.DataSource = CarHelper.GetCar();
                ddl_car.DataTextField = "carname";
                ddl_car.DataValueField = "id";
                ddl_car.DataBind();

                opusername.Text = UserHelper.GetUserName;
                opdate.Text = DateTime.Now.ToString("yyyy-MM-dd");
                try
                {
                    // The file's first line holds space-separated types and its second line
                    // space-separated amounts; each entry becomes a link that calls the client
                    // function _c. A missing file or fewer than two lines throws, the error is
                    // swallowed, and both literals stay empty.
                    string[] lines = File.ReadAllLines(Server.MapPath("~/app_data/mantain.txt"));

                    string typelinks = "<br>";
                    foreach (var t in lines[0].Split(' '))
                    {
                        typelinks = typelinks + "<a href=### onclick=_c(this) >" + t + "</a> ";

                    }
                    lt_m1.Text = typelinks;

                    string moneys = "<br>";
                    foreach (var m in lines[1].Split(' '))
                    {
                        moneys = moneys + "<a href=### onclick=_c(this) >" + m + "</a> ";

                    }
                    lt_m2.Text = moneys;
                }
                catch
                {

                }
            }
        }
        protected void btn_add_Click(object sender, EventArgs e)
        {
            // A maintenance type is required; without one, Helper.Result reports it and nothing is
            // inserted.
            if (types.SelectedIndex == -1)
            {
                Helper.Result(this, "请选择维护类型");
                return;
            }
            string sql = " insert into car_maintain(carid,carname,opUserName,opDate,fee,types,maintaindate,note,uid) values (@carid,@carname,@opUserName,@opDate,@fee,@types,@maintaindate,@note,@uid) ";
            // RadioButtonList.Text returns the selected item's value, so the stored type is that
            // value rather than its label.
            SqlParameter[] par = new SqlParameter[]{
                new SqlParameter("@carid",ddl_car.SelectedItem.Value),new SqlParameter("@carname",ddl_car.SelectedItem.Text),
                new SqlParameter("@opUserName",opusername.Text),new SqlParameter("@opDate",opdate.Text),
                new SqlParameter("@uid",uid),
                new SqlParameter("@fee",fee.Text),
                new SqlParameter("@types",types.Text),new SqlParameter("@maintaindate",maintaindate.Text),
                new SqlParameter("@note",note.Text)
            };
            DBHelper.Instance.ExeNonquery(sql, par);
            gv_list.DataBind();
        }
        protected void sds_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // Non-admins are limited to their own rows by setting @uid. For admins the parameter
            // keeps whatever value the data source markup gives it.
            if (!isadminmgr)
            {
                e.Command.Parameters["@uid"].Value = uid;
            }
        }
    }
}
