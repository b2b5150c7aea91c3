<%@ Page Language="C#" %>
<%-- Mono's FormsAuthentication.GetRedirectUrl answers ~/index.aspx when no ReturnUrl is given (not the configured defaultUrl): send the signed-in user on to the car home. --%>
<% Response.Redirect("~/Car/Car/default.aspx"); %>
