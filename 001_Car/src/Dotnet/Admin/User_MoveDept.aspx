<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="User_MoveDept.aspx.cs" Inherits="Dotnet.Admin.User_MoveDept" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>移动用户到部门</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>把选中的用户移到部门</h3>
        部门：<asp:DropDownList ID="ddl_dept" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="确定" OnClick="update_Click" />
    </form>
</body>
</html>
