namespace Car.Car
{
    public partial class Back_AddEdit
    {
        protected global::System.Web.UI.WebControls.TextBox txt_carinfo;
        protected global::System.Web.UI.WebControls.TextBox txt_km1;
        protected global::System.Web.UI.WebControls.TextBox txt_km2;
        protected global::System.Web.UI.WebControls.TextBox txt_oil;
        protected global::System.Web.UI.WebControls.TextBox txt_oilfee;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_wxtypes;
        protected global::System.Web.UI.WebControls.TextBox txt_wxcontent;
        protected global::System.Web.UI.WebControls.TextBox txt_wxfee;
        protected global::System.Web.UI.WebControls.TextBox txt_backnote;
    }
}
