/*
 * Return form for one booking. Load reads the booking id and turns away users who are neither
 * operators nor the booking's assigned driver. On first load it shows the car. Submit parses the
 * odometer, fuel and repair fields, then marks the booking returned with the server's time and a
 * generated note. It then redirects back to the return list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Car.Car
{
    public partial class Back_AddEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Booking id from the query string, read on every request, so the submit handler updates
        /// the same row that load checked.
        /// </summary>
        public int id = 0;
        public int uid = 0;
        public string username = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            // A missing or non-numeric id makes int.Parse throw before any check runs.
            id = int.Parse(Request.QueryString["id"]);

            // 与归还列表相同：非管理员只能归还派给自己的车
            if (!UserHelper.IsInAnyRoles(ConstVar.Operator) && Convert.ToString(DBHelper.Instance.ExeScalar("select duid from car_booklists where id=" + id)) != uid.ToString())
            {
                // Passing true ends the response, so for a denied user neither the form fill nor
                // the submit handler runs.
                Response.Redirect("../deny.aspx", true);
            }
            if (!Page.IsPostBack)
            {
                // Shows the car as name(plate), for example "Van(A123)".
                var ds = DBHelper.Instance.ExeDataSet("select carid,carname,carnum from car_booklists where id=" + id);

                var myrow = ds.Tables[0].Rows[0];


                txt_carinfo.Text = myrow["carname"] + "(" + myrow["carnum"] + ")";



            }


        }


        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void submit_Click(object sender, EventArgs e)
        {

            // Both odometer readings are required, and float.Parse throws on an empty or
            // non-numeric box. Fuel, fuel fee and repair fee fall back to 0 when left empty.
            float km1 = float.Parse(txt_km1.Text);
            float km2 = float.Parse(txt_km2.Text);
            float oil = 0;
            if (txt_oil.Text != "")
            {
                oil = float.Parse(txt_oil.Text);
            }
            float oilfee = 0;
            if (txt_oilfee.Text != "")
            {
                oilfee = float.Parse(txt_oilfee.Text);
            }
            // A repair type has to be selected; with none selected, SelectedItem is null and this
            // line throws.
            var wxtype = rbl_wxtypes.SelectedItem.Text;
            var wxcontent = txt_wxcontent.Text;
            var wxfee = 0f;
            if (txt_wxfee.Text != "")
            {
                wxfee = float.Parse(txt_wxfee.Text);
            }

       

            // Sets isback to 1 and stamps backdate with the database server's getdate(). The field
            // values go in as parameters; only id, already an int, is concatenated.
            string sql = " update car_booklists set isback=1, backdate=getdate(), km1=@km1, km2=@km2, oil=@oil, oilfee=@oilfee, wxtype=@wxtype, wxfee=@wxfee, wxcontent=@wxcontent, backnote=@backnote, backname=@backname where id=" + id;
            // backnote is built from the user name, the current time as yyyy-MM-dd HH:mm and the
            // typed note in brackets. backname keeps the user name separately.
            SqlParameter[] p = new SqlParameter[]{
                new SqlParameter("@km1",km1),
                new SqlParameter("@km2",km2),
                new SqlParameter("@oil",oil),
                 new SqlParameter("@oilfee",oilfee),
                 new SqlParameter("@wxtype",wxtype),
                 new SqlParameter("@wxfee",wxfee),
                 new SqlParameter("@wxcontent",wxcontent),
                 new SqlParameter("@backnote", username + "于" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "归还用车，备注为【" + txt_backnote.Text + "】"),
                 new SqlParameter("@backname", username),


            };

            DBHelper.Instance.ExeNonquery(sql, p);

            // Returns to the list, where this booking now links to its detail page.
            Response.Redirect("back.aspx");

          
        }



    }
}
