/*
 * Monthly fuel report per car in use. First load fills the year and month lists, selects the
 * current year and month, and binds. Bind totals fuel, fuel fee and km2 minus km1 per carid for
 * bookings returned in the chosen month, and left-joins the totals onto car_lists rows whose
 * status is 在用.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.Car
{
    public partial class Reporting_Oil : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                BindYear();

                BindMonth();
                // The lists are filled before these assignments so the matching items exist to be
                // selected.
                ddl_year.Text = System.DateTime.Now.Year.ToString();
                ddl_month.Text = System.DateTime.Now.Month.ToString();
                Bind();

            }
        }


        public void Bind()
        {
            lbl_title.Text = ddl_year.Text + "年" + ddl_month.Text + "月公用车辆耗油表";

            // Builds @dt as the first of the chosen month, for example "Y-11-1" for month 11.
            string dt = int.Parse(ddl_year.Text) + "-" + int.Parse(ddl_month.Text) + "-1";
            // datediff(month, ...)=0 matches any backdate in the same calendar month. A booking
            // with km1 1000 and km2 1080 adds 80 km, and cars with no returns get nulls.
            string sql = @"
declare @dt datetime
set @dt='" + dt + @"'


select carname,carnum,num,oil,oilfee, T.km  from car_lists left join
(

select carid,SUM(oil) as oil, SUM(oilfee) as oilfee, SUM(km) as km from
(
select  carid,oil, oilfee, (km2-km1) as km from car_booklists  where datediff(month,backdate,@dt)=0 
)A
group by carid
) T  on car_lists.id=T.carid WHERE status='在用'
";
            lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataBind();


        }
        /// <summary>
        /// Rebinds using the current month selection.
        /// </summary>
        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }


        public void BindYear()
        {
           var year = System.DateTime.Now.Year   ;

            // Seven years, from five back to one ahead.
            for (int i = -5; i < 2; i++)
            {
                ddl_year.Items.Add((year +i).ToString());
            }


        }
        public void BindMonth()
        {


            // Plain numbers 1 to 12, so the current month's text matches an item.
            for (int i = 1; i <= 12; i++)
            {
                ddl_month.Items.Add(i.ToString());
            }


        }

    }
}
