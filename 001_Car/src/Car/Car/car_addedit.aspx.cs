/*
 * Add, edit and delete form for a car. First load binds the driver list. With an id in the query
 * string it restores that car and hides the add button; without one it defaults the purchase date
 * to today and hides edit and delete. The add handler inserts into car_lists, edit updates by id,
 * and delete removes by id. Postbacks drop the "drivers" cache entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Car.Car
{
    public partial class car_addedit : System.Web.UI.Page
    {
        /// <summary>
        /// Parsed from the query string when present, but the handlers below read the id again
        /// themselves.
        /// </summary>
        public int carid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                carid = int.Parse(Request.QueryString["id"]);
            }


            if (!Page.IsPostBack)
            {
                // The driver list is bound before Restore so that FindByValue can find the car's
                // driver.
                var ds = CarHelper.GetDrivers();

                ddl_duid.DataSource = ds;
                ddl_duid.DataTextField = "displayname";
                ddl_duid.DataValueField = "uid";
                ddl_duid.DataBind();




                if (Request.QueryString["id"] != null)
                {
                    btnAdd.Visible = false;

                    Restore();

                }
                else
                {

                    // ISO-style date text, which Restore also uses for existing cars.
                    txt_purchasedate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                    btn_edit.Visible = false;
                    btn_del.Visible = false;
                }


            }
            else {

                // Each postback removes the "drivers" entry from the application cache.
                Cache.Remove("drivers");
            }
          

        }

        public void Restore()
        {
            // A missing or non-numeric id throws here.
            int id = int.Parse(Request.QueryString["id"]);

            string sql = "select * from car_lists where id=" + id;
            System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // An unknown id leaves the form blank, with the add button already hidden.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            var tmprow = ds.Tables[0].Rows[0];

            txt_carname.Text = tmprow["carname"].ToString();


            txt_carnum.Text = tmprow["carnum"].ToString();


            txt_num.Text = tmprow["num"].ToString();


            txt_price.Text = tmprow["price"].ToString();
            // purchasedate must parse as a date; an empty value throws here before status and
            // driver are restored.
            txt_purchasedate.Text = DateTime.Parse(tmprow["purchasedate"].ToString()).ToString("yyyy-MM-dd");
            txt_color.Text = tmprow["color"].ToString();

            
            txt_note.Text = tmprow["note"].ToString();


            try
            {
                // FindByText returns null when no item matches, so setting Selected throws; the
                // catch reports the error and loading goes on.
                ddl_status.Items.FindByText(tmprow["status"].ToString()).Selected = true;
            }
            catch
            {
                Helper.Result(Page, "还原状态出错");
            }

            try
            {
                // Same pattern for the driver, matched by uid value; a driver not in the list
                // takes the catch.
                ddl_duid.Items.FindByValue(tmprow["duid"].ToString()).Selected = true;
            }
            catch
            {
                Helper.Result(Page, "还原司机出错");
            }



        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {

            // Every inserted car gets this fixed njdate and km "0"; the edit handler changes
            // neither column.
            string njdate = "1900-1-1";

    

            string duid = "-1";
            string dusername = "";

            // With an empty driver list there is no selection, so duid stays "-1" and the driver
            // name stays empty.
            if (ddl_duid.SelectedItem != null)
            {
                duid = ddl_duid.SelectedItem.Value;
                dusername= ddl_duid.SelectedItem.Text;
            }


            string sql = @" 
            INSERT INTO  car_lists(carname,carnum,num,status,  duid,dusername, color,purchasedate,price, note, njdate,km )
             VALUES(@carname,@carnum,@num,@status,  @duid, @dusername, @color, @purchasedate, @price, @note, @njdate, @km)";




            // An empty purchase date falls back to the same fixed value as njdate, and an empty
            // price falls back to "0". The other fields go in as typed text.
            SqlParameter[] p = new SqlParameter[]{
                new SqlParameter("@carname",txt_carname.Text),
                new SqlParameter("@carnum",txt_carnum.Text),
                new SqlParameter("@num",txt_num.Text),

                new SqlParameter("@status",ddl_status.Text),
                new SqlParameter("@duid",duid),
                  new SqlParameter("@dusername",dusername),

                  new SqlParameter("@color", txt_color.Text),
				    new SqlParameter("@purchasedate",txt_purchasedate.Text==""?"1900-1-1":txt_purchasedate.Text),
			   new SqlParameter("@price",txt_price.Text==""?"0":txt_price.Text),
			   new SqlParameter("@note",txt_note.Text),
			   new SqlParameter("@njdate",njdate),
          new SqlParameter("@km","0"),

            };

            DBHelper.Instance.ExeNonquery(sql, p);

            // No redirect follows, so the form keeps the values just entered.
            Helper.Result(Page, "添加成功");



        }
        protected void btn_del_click(object sender, EventArgs e)
        {
            // Delete reads the id from the query string; these buttons are hidden when there is no
            // id.
            int id = int.Parse(Request.QueryString["id"]);
            string sql = "delete from car_lists where id=" + id;
            DBHelper.Instance.ExeNonquery(sql);
            // Passes the id-less page URL, where the form is for a new car.
            Helper.Result(Page, "删除成功", "car_addedit.aspx");
        }
        protected void btn_edit_Click(object sender, EventArgs e)
        {
            int id = int.Parse(Request.QueryString["id"]);


        

            string duid = "-1";
            string dusername = "";

            if (ddl_duid.SelectedItem != null)
            {
                duid = ddl_duid.SelectedItem.Value;
                dusername = ddl_duid.SelectedItem.Text;
            }


            // Updates every editable column by id and leaves njdate and km as they are.
            string sql = @"   update  car_lists set 
            carname=@carname,
            carnum=@carnum,
            num=@num,
            status=@status,
            duid=@duid,dusername=@dusername,
            color=@color,
            purchasedate=@purchasedate,
            price=@price,
            note=@note  where id=" + id;



            SqlParameter[] p = new SqlParameter[]{
                new SqlParameter("@carname",txt_carname.Text),
                new SqlParameter("@carnum",txt_carnum.Text),
                new SqlParameter("@num",txt_num.Text),

                new SqlParameter("@status",ddl_status.Text),
                new SqlParameter("@duid",duid),
                  new SqlParameter("@dusername",dusername),


                     new SqlParameter("@color", txt_color.Text),
				    new SqlParameter("@purchasedate",txt_purchasedate.Text==""?"1900-1-1":txt_purchasedate.Text),
			   new SqlParameter("@price",txt_price.Text==""?"0":txt_price.Text),
			   new SqlParameter("@note",txt_note.Text),
         


            };

            DBHelper.Instance.ExeNonquery(sql, p);



            // Stays on the same page with the edited values.
            Helper.Result(Page, "更新成功");


        }

    
    }
}
