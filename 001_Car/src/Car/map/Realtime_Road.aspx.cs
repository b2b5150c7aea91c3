/*
 * On first load, reads lat, lng and zoom for the road map from the first three lines of
 * company_map.txt as UTF-16 text. On postbacks all three stay empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Text;

namespace Car.map
{
    public class Realtime_Road : System.Web.UI.Page
    {

        public string lat = "";
        public string lng = "";
        public string zoom="";
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                // Fewer than three lines in the file makes text[2] throw.
                string[] text = System.IO.File.ReadAllLines(Server.MapPath("~/app_data/company_map.txt"), Encoding.Unicode);
                lat = text[0];
                lng = text[1];
                zoom = text[2];


            }
        }
    }
}
