<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="default.aspx.cs" Inherits="Helpdesk.Install._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>安装</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>安装数据库</h3>
    <table>
        <tr><td>数据库服务器</td><td><asp:TextBox ID="svr" runat="server" Text="127.0.0.1" /></td></tr>
        <tr><td>数据库名</td><td><asp:TextBox ID="db" runat="server" Text="car" /></td></tr>
        <tr><td>用户名</td><td><asp:TextBox ID="uid" runat="server" Text="sa" /></td></tr>
        <tr><td>密码</td><td><asp:TextBox ID="pwd" runat="server" TextMode="Password" /></td></tr>
        <tr><td></td><td><asp:Button ID="Button1" runat="server" Text="安装" OnClick="Button1_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
