namespace Worklog
{
    public partial class chagepwd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ltl_username;
        protected global::System.Web.UI.WebControls.TextBox pwd;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.Button btn_submit;
    }
}
