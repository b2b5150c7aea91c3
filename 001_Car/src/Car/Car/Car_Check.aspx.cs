/*
 * Annual inspection records for one car. Every request reads the car id from the query string.
 * First load lists that car's car_check rows, newest id first. The add button inserts a row
 * stamped with the signed-in user, then hands a success message and the current URL to
 * Helper.Result. insureState turns an end date into a coloured validity label for the list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
namespace Car.Car
{
    public partial class Car_Check : System.Web.UI.Page
    {
        /// <summary>
        /// Car id from the query string; the add handler inserts against it.
        /// </summary>
        public int carid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Parsed on postbacks too, so the inserted row belongs to the car being viewed. A
            // missing or non-numeric id throws.
            carid = int.Parse(Request.QueryString["id"]);

            if (!Page.IsPostBack)
            {
                var sql = " select * from car_check where carid=" + carid+" order by id desc";
             
                rpt_nj.DataSource = DBHelper.Instance.ExeDataSet(sql);
                rpt_nj.DataBind();
            }



        }

        protected void btn_add2_Click(object sender, EventArgs e)
        {


            // Form text goes in as string parameters, while uid and username come from the
            // signed-in user rather than from the form.
            SqlParameter[] para ={
                              		     new SqlParameter("@carid", carid),
                              		    		     new SqlParameter("@njusername", txt_njusername.Text),
                              		    		     new SqlParameter("@money", txt_money.Text),
                              		    		     new SqlParameter("@njdate", txt_njdate.Text),
                              		    		     new SqlParameter("@expiredate", txt_expiredate.Text),
                                                         new SqlParameter("@uid", UserHelper.GetUserId),
                                                          new SqlParameter("@username", UserHelper.GetUserName),

                                                           new SqlParameter("@note", txt_note.Text),
                              		    		     
                              		    		};
        
			/// 新增记录
			string cmdText = @"   insert into car_check(carid,njusername,money,njdate,expiredate,uid,username,note)
  values (@carid,@njusername,@money,@njdate,@expiredate,@uid,@username,@note) ";
            DBHelper.Instance.ExeNonquery(cmdText, para);

            // Request.RawUrl keeps the ?id= part, so Helper.Result gets this same car's page.
            Helper.Result(Page, "操作成功", Request.RawUrl);
        }



        public string insureState(object endtime)
        {
            // An empty end date gives an empty cell instead of a parse error.
            if (endtime.ToString() == "")
                return "";

            // A record stays valid through its end date. With an end date of the 5th, the label is
            // green on the 5th and gray from the 6th, because Today is midnight.
            if (DateTime.Today > DateTime.Parse(endtime.ToString()))
            {
                return "<span style='color:gray'>无效</span>";
            }

            return "<span style='color:green'>有效</span>";

        }


    }
}
