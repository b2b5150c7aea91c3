/*
 * On first load, shows the signed-in user's ten most recent recorded locations in a grid, newest
 * first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Car.m
{
    public class Location : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.GridView gv_list;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
               // The integer user id is concatenated into the query. The three-part table name
               // reads the car database regardless of the connection's default catalog.
               string sql=@"SELECT top 10 [id]
      ,[lat]
      ,[lng]
      ,[uid]
      ,[adddate]
      ,[address]
      ,[username]
  FROM [car].[dbo].[locations] where uid="+UserHelper.GetUserId + " order by id desc ";

               gv_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
               gv_list.DataBind();
            }
        }
    }
}
