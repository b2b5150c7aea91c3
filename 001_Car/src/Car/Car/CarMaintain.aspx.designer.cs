namespace Car.Car
{
	/// <summary>
	/// CarMaintain
	/// </summary>
	public partial class CarMaintain
	{
		/// <summary>
		/// Control ddl_car.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.DropDownList ddl_car;

		/// <summary>
		/// Control rf.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.RequiredFieldValidator rf;

		/// <summary>
		/// Control opusername.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox opusername;

		/// <summary>
		/// Control opdate.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox opdate;

		/// <summary>
		/// Control maintaindate.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox maintaindate;

		/// <summary>
		/// Control RequiredFieldValidator2.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

		/// <summary>
		/// Control types.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.RadioButtonList types;

		/// <summary>
		/// Control fee.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox fee;

		/// <summary>
		/// Control RequiredFieldValidator1.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

		/// <summary>
		/// Control note.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox note;

		/// <summary>
		/// Control RequiredFieldValidator43.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator43;

		/// <summary>
		/// Control btn_add.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Button btn_add;

		/// <summary>
		/// Control lt_m1.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Literal lt_m1;

		/// <summary>
		/// Control lt_m2.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Literal lt_m2;

		/// <summary>
		/// Control gv_list.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.GridView gv_list;

		/// <summary>
		/// Control sds.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.SqlDataSource sds;
	}
}
