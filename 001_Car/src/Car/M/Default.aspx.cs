/*
 * Serves as the home page of this section. It sends users without a positive user id to
 * login.aspx. On first load it has CarBLLHelper.GetAuditCount fill four count literals, then shows
 * panels according to the user's roles.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Car.M
{
    public class Default : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.PlaceHolder ph_notcomm;
        protected System.Web.UI.WebControls.PlaceHolder ph_audit;
        protected System.Web.UI.WebControls.Literal lt_c1;
        protected System.Web.UI.WebControls.Literal lt_c2;
        protected System.Web.UI.WebControls.PlaceHolder ph_assign;
        protected System.Web.UI.WebControls.Literal lt_c3;
        protected System.Web.UI.WebControls.PlaceHolder ph_drivers;
        protected System.Web.UI.WebControls.Literal lt_c4;
        protected System.Web.UI.WebControls.PlaceHolder ph_tip;
        protected System.Web.UI.WebControls.PlaceHolder ph_admin;
        protected EeekSoft.Web.PopupWin popupWin;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response, so a request without a user id never reaches
            // the panel logic.
            if (UserHelper.GetUserId <= 0)
            {
                Response.Redirect("login.aspx");
            }


            if (!Page.IsPostBack )
            {
                CarBLLHelper.GetAuditCount(lt_c1,lt_c2,lt_c3,lt_c4, false);

                // Each role check only ever sets Visible to true, so a user in several roles sees
                // every panel any of those roles turns on. The administrator group turns on all
                // the panels the other checks do, plus ph_admin and ph_assign.
                if (UserHelper.IsInAnyRoles("manager;supervisor;general manager;audit"))
                {
                    ph_audit.Visible = true;
                    ph_notcomm.Visible = true;
                }
                if (UserHelper.IsInAnyRoles("drivers"))
                {
                    ph_notcomm.Visible = true;
                    ph_drivers.Visible = true;
                }
                if (UserHelper.IsInAnyRoles("administrators;admin operator;admin manager;"))
                {
                    ph_notcomm.Visible = true;
                    ph_admin.Visible = true;
                    ph_audit.Visible = true;
                    ph_assign.Visible = true;
                    ph_drivers.Visible = true;
                }
            }
        }
    }
}
