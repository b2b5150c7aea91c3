/*
 * Backs a maintenance record list page. It declares a search box and button, a ListView with a
 * DataPager, and a SqlDataSource. Its Page_Load is empty, so this class adds no behaviour of its
 * own.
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

namespace Car.m
{
    public class CarMaintain : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txt_key;
        protected System.Web.UI.WebControls.Button btn_search;
        protected System.Web.UI.WebControls.ListView lv_lists;
        protected System.Web.UI.WebControls.DataPager DataPager1;
        protected System.Web.UI.WebControls.SqlDataSource sds;
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
