namespace Car.Car
{
    public partial class Details
    {
        protected global::System.Web.UI.WebControls.Panel pnl_detail;

        protected global::System.Web.UI.WebControls.Literal lbl_tip;

        protected global::System.Web.UI.WebControls.PlaceHolder pl_op;

        protected global::System.Web.UI.WebControls.Label dt_createdate;

        protected global::System.Web.UI.WebControls.Label udept;

        protected global::System.Web.UI.WebControls.Label udisplayname;

        protected global::System.Web.UI.WebControls.Label numbers;

        protected global::System.Web.UI.WebControls.Label utel;

        protected global::System.Web.UI.WebControls.Label dt_begintime;

        protected global::System.Web.UI.WebControls.Label dt_endtime;

        protected global::System.Web.UI.WebControls.Label from1;

        protected global::System.Web.UI.WebControls.Label to1;

        protected global::System.Web.UI.WebControls.Literal lbl_address1;

        protected global::System.Web.UI.WebControls.Label from2;

        protected global::System.Web.UI.WebControls.Label to2;

        protected global::System.Web.UI.WebControls.Literal lbl_address2;

        protected global::System.Web.UI.WebControls.Label usecartype;

        protected global::System.Web.UI.WebControls.Label reason;

        protected global::System.Web.UI.WebControls.Label specialrequire;

        protected global::System.Web.UI.WebControls.Label attach;

        protected global::System.Web.UI.WebControls.Literal carname;

        protected global::System.Web.UI.WebControls.Literal carcolor;

        protected global::System.Web.UI.WebControls.Literal carnum;

        protected global::System.Web.UI.WebControls.Literal dusername;

        protected global::System.Web.UI.WebControls.Literal dtel;

        protected global::System.Web.UI.WebControls.Label contactname;

        protected global::System.Web.UI.WebControls.Label contactdept;

        protected global::System.Web.UI.WebControls.Label contacttel;

        protected global::System.Web.UI.WebControls.Literal audit1;

        protected global::System.Web.UI.WebControls.Literal audit2;

        protected global::System.Web.UI.WebControls.Literal audit3;
    }
}
