/*
 * Role-name lists for access levels. Each is a semicolon-separated string of lower-case role names
 * that includes administrators, and the fields are static and writable rather than constants.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class ConstVar
{
    public ConstVar()
    {
    }

    public static string Administrators = "administrators";
    public static string Operator = "administrators;admin manager;admin operator";
    public static string Audit = "administrators;audit;supervisor;manager;admin manager;general manager;admin operator";
    public static string Driver = "administrators;admin manager;drivers;admin operator";

}
