namespace Car.Car
{
    public partial class Back_Detail
    {
        protected global::System.Web.UI.WebControls.Panel pl_cnt;
    }
}
