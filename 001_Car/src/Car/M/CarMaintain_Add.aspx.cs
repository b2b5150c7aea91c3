/*
 * Adds a car maintenance record or shows an existing one. Page_Load builds maintenance-type
 * suggestions from a text file on every request, and on first load fills the date and car list.
 * When an id is in the query, it loads that record with the save button hidden. Otherwise it
 * prefills the operator name. save_Click inserts a row and returns to carmaintain.aspx.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient;

namespace Car.m
{
    public class CarMaintain_Add : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DropDownList ddl_car;
        protected System.Web.UI.WebControls.TextBox txt_date;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RadioButtonList types;
        protected System.Web.UI.WebControls.TextBox fee;
        protected System.Web.UI.WebControls.RequiredFieldValidator rffee;
        protected System.Web.UI.WebControls.TextBox txt_note;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox txt_opname;
        protected System.Web.UI.WebControls.Button btn_submit;
        public string m = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so m is rebuilt each time. The file needs
            // at least two lines, or lines[1] throws.
            string[] lines = File.ReadAllLines(Server.MapPath("~/app_data/mantain.txt"));
            
            string items = lines[0]+" "+lines[1];

            foreach (string item in items.Split(' '))
            {
                if (item != "")
                {
                    // Each non-empty word becomes an object literal with a trailing comma. For the
                    // lines "oil tyre" and "wash", m ends as "{ text: 'oil' }, { text: 'tyre' }, {
                    // text: 'wash' }, ". Repeated spaces split into empty items, which are
                    // skipped.
                    m += "{ text: '" + item + @"' }, ";
                }
            }
   
            if (!Page.IsPostBack)
            {
                txt_date.Text = DateTime.Today.ToString("yyyy-MM-dd");
                ddl_car.DataSource = CarHelper.GetCar();
                ddl_car.DataTextField = "carname";
                ddl_car.DataValueField = "id";
                ddl_car.DataBind();

                if (Request.QueryString["id"] != null)
                {
                    btn_submit.Visible = false;
                    Restore();
                }
                else
                { btn_submit.Visible = true;
                    txt_opname.Text = UserHelper.GetUserName;

                }
            }
        }

        public void Restore()
        {
            // int.Parse makes the id an integer before it enters the SQL text. A non-numeric id
            // throws here, and an id with no matching row makes Rows[0] throw.
            string sql = @"select * from car_maintain where id=" + int.Parse(Request.QueryString["id"]) + "";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            DataRow dr = ds.Tables[0].Rows[0];
            // Setting Text on a list control selects the item whose value matches, so the car is
            // chosen by stored id and the type by stored text.
            ddl_car.Text = dr["carid"].ToString();
            txt_date.Text = DtHelper.FormatDate(dr["maintaindate"]);
            fee.Text = dr["fee"].ToString();
            txt_note.Text = dr["note"].ToString();
            txt_opname.Text = dr["opusername"].ToString();
            types.Text = dr["types"].ToString();

        }

        protected void save_Click(object sender, EventArgs e)
        {
            string sql = @" insert into car_maintain(carid,carname,opUserName,opDate,fee,types,maintaindate,note,uid) values (@carid,@carname,@opUserName,@opDate,@fee,@types,@maintaindate,@note,@uid) ";
            SqlParameter[] parms = new SqlParameter[] { 
            new SqlParameter("@carid", ddl_car.SelectedItem.Value),
            new SqlParameter("@carname", ddl_car.SelectedItem.Text),
            new SqlParameter("@opUserName", UserHelper.GetUserName),
            new SqlParameter("@opDate", DateTime.Now),
            new SqlParameter("@uid", UserHelper.GetUserId),
            new SqlParameter("@fee", fee.Text),
            new SqlParameter("@types", types.Text),
            new SqlParameter("@maintaindate", txt_date.Text),
            new SqlParameter("@note", txt_note.Text)
            };
            DBHelper.Instance.ExeNonquery(sql, parms);
            Response.Redirect("carmaintain.aspx");
        }



    }
}
