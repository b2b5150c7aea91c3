/*
 * Staff training search page; on first load only, the start-date filter is prefilled with the
 * first day of the current year.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace profile.profile
{
public class staff_learning : System.Web.UI.Page
{
    protected TextBox txt_displayname;
    protected TextBox txt_dept;
    protected TextBox txt_coursename;
    protected TextBox txt_from;
    protected TextBox txt_to;
    protected Button btn_search;
    protected GridView GridView1;
    protected SqlDataSource sds_data;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Produces the year followed by -01-01, a yyyy-MM-dd string.
            txt_from.Text = System.DateTime.Now.Year + "-01-01";
        
        }
    }
}
}
