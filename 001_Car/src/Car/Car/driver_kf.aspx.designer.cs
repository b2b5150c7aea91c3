namespace Car.Car
{
    public partial class Driver_Kf
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txt_kfdate;

        protected global::System.Web.UI.WebControls.TextBox txt_kf;

        protected global::System.Web.UI.WebControls.Button btn_addkf;

        protected global::System.Web.UI.WebControls.Repeater rpt_kf;
    }
}
