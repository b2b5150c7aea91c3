namespace Car.Car
{
    public partial class MyTask
    {
        protected global::System.Web.UI.WebControls.Repeater rpt_list;
    }
}
