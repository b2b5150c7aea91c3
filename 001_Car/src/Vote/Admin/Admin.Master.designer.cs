namespace Vote.Admin
{
    public partial class Admin
    {
        protected global::System.Web.UI.WebControls.Label lbl_current_page_name;
    }
}
