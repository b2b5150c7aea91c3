<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Users_SetRight.aspx.cs" Inherits="Dotnet.Admin.Users_SetRight" %>
<%@ Register TagPrefix="cc" Namespace="Dotnetcms.Controls" Assembly="Car" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>设置用户角色</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>设置角色 <asp:Label ID="lbl_username" runat="server" /></h3>
        <p>左边是可用的角色，右边是授予的角色。</p>
        <cc:xMover ID="ctlRoles" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="更新角色" OnClick="Button1_Click" />
        <asp:Button ID="reset" runat="server" Text="重置角色" OnClick="reset_Click" Visible="false" />
    </form>
</body>
</html>
