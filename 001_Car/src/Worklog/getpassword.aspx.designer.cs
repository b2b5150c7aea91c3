namespace Worklog
{
    public partial class getpassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_mobile;
        protected global::System.Web.UI.WebControls.Button txt_getcode;
        protected global::System.Web.UI.WebControls.TextBox txt_code;
        protected global::System.Web.UI.WebControls.Button btn_getpassword;
    }
}
