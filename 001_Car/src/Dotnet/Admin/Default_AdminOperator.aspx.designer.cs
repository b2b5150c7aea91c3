namespace Dotnet.Admin
{
    public partial class Default_AdminOperator
    {
        protected global::System.Web.UI.WebControls.TextBox txt_default_admin_operatename;
    }
}
