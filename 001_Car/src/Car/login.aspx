<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Car.Car.Login" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>用车管理系统 - 登录</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>用车管理系统</h3>
    <table>
        <tr>
            <td>用户名：</td>
            <td><asp:TextBox ID="txt_username" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_username" ErrorMessage="请输入用户名" ForeColor="Red"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td>密码：</td>
            <td><asp:TextBox ID="txt_pwd" runat="server" TextMode="Password"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_pwd" ErrorMessage="请输入密码" ForeColor="Red"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1_Click" /></td>
        </tr>
    </table>
    </form>
</body>
</html>
