/*
 * Sets two default time strings on every load: the current hour on the hour and the same three
 * hours later, for example 09:00 and 12:00.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
namespace Car.m
{
    public class SearchStatus : System.Web.UI.Page
    {
        public string initdt1 = "";
        public string initdt2 = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            initdt1 = DateTime.Now.ToString("yyyy-MM-dd HH:00");
            initdt2 = DateTime.Now.AddHours(3).ToString("yyyy-MM-dd HH:00");
        }
    }
}
