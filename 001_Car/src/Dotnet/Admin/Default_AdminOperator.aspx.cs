/*
 * Edits the default admin operator name held in a UTF-8 text file under app_data. First load shows
 * the file's text, and save overwrites the whole file with the box's contents.
 */
using System;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
namespace Dotnet.Admin
{
    public partial class Default_AdminOperator : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // File.ReadAllText throws if the file does not exist.
                string cnt = File.ReadAllText(Server.MapPath("~/app_data/default_admin_operator.txt"), System.Text.Encoding.UTF8);

                txt_default_admin_operatename.Text = cnt;
            }

        }
        protected void txt_save_Click(object sender, EventArgs e)
        {
            string username = txt_default_admin_operatename.Text;

            // Replaces the whole file, creating it if absent; the text is saved exactly as typed,
            // with no trimming.
            System.IO.File.WriteAllText(Server.MapPath("~/app_data/default_admin_operator.txt"), username, System.Text.Encoding.UTF8);

            Helper.Result(Page, "操作成功");
        }
    }


}
