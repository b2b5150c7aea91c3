namespace Car.Car
{
    public partial class New
    {
        protected global::System.Web.UI.WebControls.HiddenField hf_myemail;
        protected global::System.Web.UI.WebControls.TextBox txt_udept;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txt_reason;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txt_udisplayname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox txt_utel;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.TextBox txt_num;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.TextBox txt_startdate;
        protected global::System.Web.UI.WebControls.DropDownList ddl_starttime;
        protected global::System.Web.UI.WebControls.TextBox txt_enddate;
        protected global::System.Web.UI.WebControls.DropDownList ddl_endtime;
        protected global::System.Web.UI.WebControls.TextBox txt_from1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.WebControls.TextBox txt_to1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
        protected global::System.Web.UI.WebControls.TextBox txt_address1;
        protected global::System.Web.UI.WebControls.TextBox txt_address2;
        protected global::System.Web.UI.WebControls.TextBox txt_address3;
        protected global::System.Web.UI.WebControls.TextBox txt_from2;
        protected global::System.Web.UI.WebControls.TextBox txt_to2;
        protected global::System.Web.UI.WebControls.TextBox txt_address4;
        protected global::System.Web.UI.WebControls.TextBox txt_address5;
        protected global::System.Web.UI.WebControls.TextBox txt_address6;
        protected global::System.Web.UI.WebControls.PlaceHolder pl_cartype;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_usecartype;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_apply_select_car;
        protected global::System.Web.UI.WebControls.Repeater rpt_car;
        protected global::System.Web.UI.WebControls.TextBox txt_contactname;
        protected global::System.Web.UI.WebControls.TextBox txt_contactdept;
        protected global::System.Web.UI.WebControls.TextBox txt_contacttel;
        protected global::System.Web.UI.WebControls.TextBox txt_contactemail;
        protected global::System.Web.UI.WebControls.TextBox txt_specialrequire;
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rq1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rv2;
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit3;
        protected global::System.Web.UI.WebControls.Button save;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_apply_select_car2;
    }
}
