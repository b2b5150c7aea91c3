namespace Car.Car
{
    public partial class Car_Check
    {
        protected global::System.Web.UI.WebControls.Repeater rpt_nj;
        protected global::System.Web.UI.WebControls.TextBox txt_njusername;
        protected global::System.Web.UI.WebControls.TextBox txt_money;
        protected global::System.Web.UI.WebControls.TextBox txt_njdate;
        protected global::System.Web.UI.WebControls.TextBox txt_expiredate;
        protected global::System.Web.UI.WebControls.TextBox txt_note;
    }
}
