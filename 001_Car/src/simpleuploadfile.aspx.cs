/*
 * Handles a single file upload in a popup. It rejects extensions not listed in
 * app_data/allow_ext.xml, stores the file through AppHelper.SaveFile, and then emits a startup
 * script that calls AddAttach on the opener window and closes the popup.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;
public class SimlpeUploadFile : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected FileUpload f;
    protected Button Button1;
    protected TextBox TextBox1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }



    protected void Button1_Click(object sender, EventArgs e)
    {
        var file = Path.GetFileName(f.PostedFile.FileName);
        var ext = Path.GetExtension(f.FileName).ToLower();
        var allow_ext = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();

        // ext includes the dot and is tested as a substring of the one allow_ext string.
        if (!allow_ext.Contains(ext))
        {
            Helper.Result(this, "禁止上传" + ext + "类型的文件"); return;
        }

        var fileurl = AppHelper.SaveFile(f);

        var attr = "";
        // The div id is "div_" followed by the time as twelve digits, down to the second.
        var t = DateTime.Now.ToString("yyMMddHHmmss");
        var divnewid = "div_" + t;
        var cid = Request.QueryString["cid"];
        // cid, the URL and the file name are JavaScript-string-encoded so that quotes in them
        // cannot end the single-quoted literals. divnewid holds only digits and the prefix.
        attr = "window.opener.AddAttach('" + HttpUtility.JavaScriptStringEncode(cid) + "','" + divnewid + "','" + HttpUtility.JavaScriptStringEncode(fileurl) + "','"
            + HttpUtility.JavaScriptStringEncode(file) + "'); self.close();";

        this.Page.RegisterStartupScript("uploads", "<script>" + attr + "</script>");

    }
}
