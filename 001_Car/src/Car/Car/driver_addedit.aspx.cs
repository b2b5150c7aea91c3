/*
 * Adds, edits or removes a driver. The first load fills the user dropdown with every user. A uid
 * in the query string switches to edit mode, where Restore fills the form and the add button is
 * hidden; otherwise the edit and delete buttons are hidden. btnAdd_Click puts the chosen user in
 * the Drivers role and inserts or updates their drivers_info row. btn_del_click removes only the
 * role membership.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace Car.Car
{
    public partial class driver_addedit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!this.Page.IsPostBack)
            {
                // Each item shows "displayname(username)", with uid as its value, sorted by
                // display name.
                string sql = " select displayname+'('+username+')' as name, uid from users_users order  by  displayname asc ";
                ddl_drivername.DataSource = DBHelper.Instance.ExeDataSet(sql);
                ddl_drivername.DataTextField = "name";
                ddl_drivername.DataValueField = "uid";
                ddl_drivername.DataBind();


                // Whether uid is present in the query string decides between edit mode and add
                // mode.
                if (Request.QueryString["uid"] != null)
                {
                    btnAdd.Visible = false;
                   
                    Restore();
                  
                }
                else
                {
                    btn_edit.Visible = false;
                    btn_del.Visible = false;
                
                }
            }
        }

        public void Restore()
        {
            int id = int.Parse(Request.QueryString["uid"]);

            string sql = "  select * from drivers_info where duid=" + id;
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            // If the user has no drivers_info row, Rows[0] throws.
            DataRow dr = ds.Tables[0].Rows[0];

            // Dates are reformatted as "yyyy-MM-dd" for the text inputs; a value that does not
            // parse throws.
            txt_birthday.Text = DateTime.Parse(dr["birthday"].ToString()).ToString("yyyy-MM-dd");

            txt_from1.Text = DateTime.Parse(dr["from1"].ToString()).ToString("yyyy-MM-dd");
            txt_to1.Text = DateTime.Parse(dr["to1"].ToString()).ToString("yyyy-MM-dd");

            txt_firstdriver.Text = DateTime.Parse(dr["firstdriver"].ToString()).ToString("yyyy-MM-dd");

            txt_note.Text = dr["note"].ToString();

            try
            {
                // The driver selector is locked in edit mode, so the record stays tied to the user
                // being edited.
                ddl_drivername.Enabled = false;
                // FindByValue returns null when the user is not in the list. The resulting
                // exception is caught and reported as a restore error.
                ddl_drivername.Items.FindByValue(dr["duid"].ToString()).Selected = true;

            }
            catch
            {
                Helper.Result(this, "系统还原用户出错");
            }

            try
            {
                // Car type is matched by display text, because the save stores SelectedItem.Text
                // rather than a value.
                ddl_drivercartype.Items.FindByText(dr["drivercartype"].ToString()).Selected = true;
            }
            catch
            {
                Helper.Result(this, "系统还原准驾车型出错");
            }

        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string uid=ddl_drivername.SelectedItem.Value;

            string sql = "";

            // The role row is inserted only when it is missing, so saving the same driver again
            // adds no duplicate.
            sql = " if(not exists(select * from users_usersinroles where rolename='Drivers' and uid=@uid)) " +
            "  begin"+
            "  insert into users_usersinroles(uid,rolename) values(@uid,'Drivers')"+
             "  end"
              ;

            DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@uid", uid) });

            // Inserts or updates drivers_info keyed by duid, so one button handles both adding and
            // editing.
            sql = "if (not exists (select * from drivers_info where duid=@duid )) "+
            "begin"+
            " insert into drivers_info(duid,drivercartype,firstdriver,from1,to1,birthday,note)"+
            " values (@duid,@drivercartype,@firstdriver,@from1,@to1,@birthday,@note)"+
            " end"+
            " else"+
            " begin"+
            " update drivers_info set drivercartype=@drivercartype,firstdriver=@firstdriver,from1=@from1, to1=@to1,birthday=@birthday,note=@note where duid=@duid"+
            " end ";

            SqlParameter[] _parameters = new SqlParameter[] { 
                             
			new SqlParameter("@drivercartype",ddl_drivercartype.SelectedItem.Text),
			new SqlParameter("@firstdriver",txt_firstdriver.Text),
			new SqlParameter("@from1",txt_from1.Text==""?"1900-1-1":txt_from1.Text),
             new SqlParameter("@to1",txt_to1.Text==""?"1900-1-1":txt_to1.Text),
			new SqlParameter("@birthday",txt_birthday.Text==""?"1900-1-1":txt_birthday.Text),
			new SqlParameter("@note",txt_note.Text),
			new SqlParameter("@duid",uid),
                               
            };

            DBHelper.Instance.ExeNonquery(sql, _parameters);

            Helper.Result(this, "操作成功");
        }

        protected void btn_del_click(object sender, EventArgs e)
        {
            // Only the Drivers role membership is deleted; the drivers_info row stays, and the
            // page returns to add mode.
            int uid = int.Parse(Request.QueryString["uid"]);

            string sql = "delete  from users_usersinroles where rolename='Drivers' and uid="+uid;

            DBHelper.Instance.ExeNonquery(sql);


            Helper.Result(this, "移除成功", "driver_addedit.aspx");



        }
    }
}
