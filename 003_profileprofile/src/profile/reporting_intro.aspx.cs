/*
 * Fills an HR summary page with headcount figures. On first load only, Page_Load labels the
 * current month and the three months before it. It then calls Bind, which passes one batch of
 * thirteen SELECT statements and a fixed key to Helper.GetCache and copies the returned DataSet
 * into labels and two grids. Result tables are read by position, so the order of statements in the
 * batch must stay in step with the table indexes used below.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace profile.profile
{
public class reporting_intro : System.Web.UI.Page
{
    protected Label lbl_total;
    protected Label lbl_joinin;
    protected Label lbl_leave;
    protected Label lbl_name3;
    protected Label lbl_name2;
    protected Label lbl_name1;
    protected Label lbl_name0;
    protected Label lbl_joinin3;
    protected Label lbl_joinin2;
    protected Label lbl_joinin1;
    protected Label lbl_joinin0;
    protected Label lbl_leave3;
    protected Label lbl_leave2;
    protected Label lbl_leave1;
    protected Label lbl_leave0;
    protected GridView dl_people;
    protected GridView ddl_study;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Formatting to day 01 and parsing back gives the first of the current month, so each
            // AddMonths step lands on the first of an earlier month; if now is in February,
            // lbl_name3 shows November of the previous year.
            string time1=DateTime.Now.ToString("yyyy-MM-01");
            lbl_name0.Text = DateTime.Parse(time1).ToString("yyyy年MM月") ;
            lbl_name1.Text = DateTime.Parse(time1).AddMonths(-1).ToString("yyyy年MM月");
            lbl_name2.Text = DateTime.Parse(time1).AddMonths(-2).ToString("yyyy年MM月");
            lbl_name3.Text = DateTime.Parse(time1).AddMonths(-3).ToString("yyyy年MM月");
            Bind();

        }
    }

    public void Bind()
    {
        string sql = " select count(*) c from v_profile where  status='在职' ; ";
        // DATEDIFF by year is zero only when the leave date falls in the current calendar year, so
        // this counts this year's leavers.
        sql+=" select count(*) c from v_profile where  status='离职' and DATEDIFF(year,getdate(),leavedate)=0 ; ";
        sql += "  select count(*) c from v_profile where  status='在职' and DATEDIFF(year,getdate(),joinin)=0 ;";
        sql+=" select dept as name, count(*) c from v_profile where  status='在职' group by dept order by count(*) desc";
        sql+=" select study as name, count(*) c from v_profile where  status='在职' group by study order by count(*) desc";

        // DATEDIFF by month counts month boundaries crossed, so 0 means joined in the current
        // calendar month and 1 the month before, matching lbl_name0 and lbl_name1; these counts
        // and the leave counts below read hr_profiles, not v_profile.
        sql+=" select COUNT(*) from hr_profiles where status='在职' and DATEDIFF(month,joinin,getdate())=0 ; ";
        sql += " select COUNT(*) from hr_profiles where status='在职' and DATEDIFF(month,joinin,getdate())=1 ; ";
        sql += " select COUNT(*) from hr_profiles where status='在职' and DATEDIFF(month,joinin,getdate())=2 ; ";
        sql += " select COUNT(*) from hr_profiles where status='在职' and DATEDIFF(month,joinin,getdate())=3 ; ";

        sql += " select COUNT(*) from hr_profiles where status='离职' and DATEDIFF(month,leavedate,getdate())=0 ; ";
        sql += " select COUNT(*) from hr_profiles where status='离职' and DATEDIFF(month,leavedate,getdate())=1 ; ";
        sql += " select COUNT(*) from hr_profiles where status='离职' and DATEDIFF(month,leavedate,getdate())=2 ; ";
        sql += " select COUNT(*) from hr_profiles where status='离职' and DATEDIFF(month,leavedate,getdate())=3 ; ";

string cachename="profile_fenxi";
var objs = Helper.GetCache(cachename, sql) as DataSet;
                // Tables 0 to 2 each hold one count cell in statement order, so the leave count is
                // table 1 and the join count is table 2.
                lbl_total.Text = objs.Tables[0].Rows[0][0].ToString();
                lbl_joinin.Text = objs.Tables[2].Rows[0][0].ToString();
                lbl_leave.Text = objs.Tables[1].Rows[0][0].ToString();
                dl_people.DataSource = objs.Tables[3];
                dl_people.DataBind();
                ddl_study.DataSource = objs.Tables[4];
                ddl_study.DataBind();


                // Tables 5 to 8 are the join counts for 0 to 3 months back, so lbl_joinin3 takes
                // table 8; tables 9 to 12 do the same for leavers.
                lbl_joinin3.Text = objs.Tables[8].Rows[0][0].ToString();
                lbl_joinin2.Text = objs.Tables[7].Rows[0][0].ToString();
                lbl_joinin1.Text = objs.Tables[6].Rows[0][0].ToString();
                lbl_joinin0.Text = objs.Tables[5].Rows[0][0].ToString();

                lbl_leave3.Text = objs.Tables[12].Rows[0][0].ToString();
                lbl_leave2.Text = objs.Tables[11].Rows[0][0].ToString();
                lbl_leave1.Text = objs.Tables[10].Rows[0][0].ToString();
                lbl_leave0.Text = objs.Tables[9].Rows[0][0].ToString();
    }
}
}
