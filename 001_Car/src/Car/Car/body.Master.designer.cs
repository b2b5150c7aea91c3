namespace Car.Car
{
	/// <summary>
	/// car
	/// </summary>
	public partial class car
	{
		/// <summary>
		/// Control head.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

		/// <summary>
		/// Control form1.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;

		/// <summary>
		/// Control lbluser.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Literal lbluser;

		/// <summary>
		/// Control ph_admin.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.PlaceHolder ph_admin;

		/// <summary>
		/// Control ph_notcommon.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.PlaceHolder ph_notcommon;

		/// <summary>
		/// Control ph_audit.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.PlaceHolder ph_audit;

		/// <summary>
		/// Control lt_c1.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Literal lt_c1;

		/// <summary>
		/// Control lt_c2.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Literal lt_c2;

		/// <summary>
		/// Control ph_drivers.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.PlaceHolder ph_drivers;

		/// <summary>
		/// Control lt_c4.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Literal lt_c4;

		/// <summary>
		/// Control ph_assign.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.PlaceHolder ph_assign;

		/// <summary>
		/// Control lt_c3.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Literal lt_c3;

		/// <summary>
		/// Control ContentPlaceHolder1.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
	}
}
