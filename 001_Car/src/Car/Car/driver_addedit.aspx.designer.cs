namespace Car.Car
{
    public partial class driver_addedit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddl_drivername;

        protected global::System.Web.UI.WebControls.DropDownList ddl_drivercartype;

        protected global::System.Web.UI.WebControls.TextBox txt_birthday;

        protected global::System.Web.UI.WebControls.TextBox txt_firstdriver;

        protected global::System.Web.UI.WebControls.TextBox txt_from1;

        protected global::System.Web.UI.WebControls.TextBox txt_to1;

        protected global::System.Web.UI.WebControls.TextBox txt_note;

        protected global::System.Web.UI.WebControls.Button btnAdd;

        protected global::System.Web.UI.WebControls.Button btn_edit;

        protected global::System.Web.UI.WebControls.Button btn_del;
    }
}
