namespace Car.Car
{
	/// <summary>
	/// Audit3_Audit
	/// </summary>
	public partial class Audit3_Audit
	{
		/// <summary>
		/// Control form1.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;

		/// <summary>
		/// Control ddl_car.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.DropDownList ddl_car;

		/// <summary>
		/// Control RequiredFieldValidator1.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

		/// <summary>
		/// Control lbl_tip.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Label lbl_tip;

		/// <summary>
		/// Control ddl_driver.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.DropDownList ddl_driver;

		/// <summary>
		/// Control r2.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.RequiredFieldValidator r2;

		/// <summary>
		/// Control lbl_tip2.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Label lbl_tip2;

		/// <summary>
		/// Control lbl_begintime.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Label lbl_begintime;

		/// <summary>
		/// Control lbl_endtime.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Label lbl_endtime;

		/// <summary>
		/// Control ddl_totalpoint.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.RadioButtonList ddl_totalpoint;

		/// <summary>
		/// Control txt_note.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox txt_note;

		/// <summary>
		/// Control txt_noticemobile.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox txt_noticemobile;

		/// <summary>
		/// Control txt_contacttel.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox txt_contacttel;

		/// <summary>
		/// Control btnSubmit.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Button btnSubmit;

		/// <summary>
		/// Control hf_udisplayname.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.HiddenField hf_udisplayname;

		/// <summary>
		/// Control hf_orgin_carid.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.HiddenField hf_orgin_carid;
	}
}
