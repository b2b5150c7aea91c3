namespace Car.Car
{
    public partial class car_addedit
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_duid;
        protected global::System.Web.UI.WebControls.TextBox txt_carname;
        protected global::System.Web.UI.WebControls.TextBox txt_carnum;
        protected global::System.Web.UI.WebControls.TextBox txt_num;
        protected global::System.Web.UI.WebControls.TextBox txt_price;
        protected global::System.Web.UI.WebControls.TextBox txt_purchasedate;
        protected global::System.Web.UI.WebControls.TextBox txt_color;
        protected global::System.Web.UI.WebControls.TextBox txt_note;
        protected global::System.Web.UI.WebControls.DropDownList ddl_status;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.Button btn_edit;
        protected global::System.Web.UI.WebControls.Button btn_del;
    }
}
