namespace Car.Car
{
	/// <summary>
	/// dayview
	/// </summary>
	public partial class dayview
	{
		/// <summary>
		/// Control txt_day.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.TextBox txt_day;

		/// <summary>
		/// Control go.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.WebControls.Button go;

		/// <summary>
		/// Control tbl_cal.
		/// Auto-generated field.
		/// To modify move field declaration from designer file to code-behind file.
		/// </summary>
		protected global::System.Web.UI.HtmlControls.HtmlTable tbl_cal;
	}
}
