namespace Car.Car
{
    public partial class Delete
    {
        protected global::System.Web.UI.WebControls.HiddenField hf_myemail;

        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
