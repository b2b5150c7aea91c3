<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="driver_addedit.aspx.cs" Inherits="Car.Car.driver_addedit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>司机信息</title>
</head>
<body>
<form id="form1" runat="server">
<p><a href="drivers_mgr.aspx">司机管理</a><% if (Request.QueryString["uid"] != null) { %> | <a href="driver_kf.aspx?uid=<%= Server.UrlEncode(Request.QueryString["uid"]) %>">扣分记录</a><% } %></p>
<h3>司机信息</h3>
<table border="1" cellspacing="0" cellpadding="4">
    <tr><td>司机</td><td><asp:DropDownList ID="ddl_drivername" runat="server" /></td></tr>
    <tr><td>准驾车型</td><td><asp:DropDownList ID="ddl_drivercartype" runat="server">
        <asp:ListItem>A1</asp:ListItem>
        <asp:ListItem>A2</asp:ListItem>
        <asp:ListItem>A3</asp:ListItem>
        <asp:ListItem>B1</asp:ListItem>
        <asp:ListItem>B2</asp:ListItem>
        <asp:ListItem>C1</asp:ListItem>
        <asp:ListItem>C2</asp:ListItem>
    </asp:DropDownList></td></tr>
    <tr><td>出生日期</td><td><asp:TextBox ID="txt_birthday" runat="server" Width="100" /></td></tr>
    <tr><td>初次领证日期</td><td><asp:TextBox ID="txt_firstdriver" runat="server" Width="100" />
        <asp:RequiredFieldValidator ID="rf_firstdriver" runat="server" ControlToValidate="txt_firstdriver" ErrorMessage="必填" /></td></tr>
    <tr><td>驾照有效期</td><td><asp:TextBox ID="txt_from1" runat="server" Width="100" /> 至 <asp:TextBox ID="txt_to1" runat="server" Width="100" /></td></tr>
    <tr><td>备注</td><td><asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
    <tr><td></td><td>
        <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
        <asp:Button ID="btn_edit" runat="server" Text="保存" OnClick="btnAdd_Click" />
        <asp:Button ID="btn_del" runat="server" Text="移除司机" OnClick="btn_del_click" CausesValidation="false" OnClientClick="return confirm('确定移除该司机？');" />
    </td></tr>
</table>
</form>
</body>
</html>
