namespace Car.Car
{
    public partial class Print
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbl_print1;

        protected global::System.Web.UI.WebControls.Label ltl_id1;

        protected global::System.Web.UI.WebControls.Label displayname;

        protected global::System.Web.UI.WebControls.Label dept;

        protected global::System.Web.UI.WebControls.Label date;

        protected global::System.Web.UI.WebControls.Label reason;

        protected global::System.Web.UI.WebControls.Label to;

        protected global::System.Web.UI.WebControls.Label address;

        protected global::System.Web.UI.WebControls.Label back;

        protected global::System.Web.UI.WebControls.Label note1;

        protected global::System.Web.UI.WebControls.Label note2;

        protected global::System.Web.UI.WebControls.Label note3;

        protected global::System.Web.UI.WebControls.Label driver;

        protected global::System.Web.UI.WebControls.Label carnum;

        protected global::System.Web.UI.WebControls.Label num;
    }
}
