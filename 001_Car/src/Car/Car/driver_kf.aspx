<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="driver_kf.aspx.cs" Inherits="Car.Car.Driver_Kf" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>司机扣分</title>
    <script type="text/javascript">
        function delkf(id, a) {
            if (!confirm('确定删除该扣分记录？')) return false;
            var x = new XMLHttpRequest();
            x.open('POST', 'ajax/car_kf.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { var tr = a.parentNode.parentNode; tr.parentNode.removeChild(tr); };
            x.send('id=' + id);
            return false;
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
<p><a href="drivers_mgr.aspx">司机管理</a></p>
<h3>司机扣分记录</h3>
<table border="1" cellspacing="0" cellpadding="4">
    <tr><td>日期</td><td><asp:TextBox ID="txt_kfdate" runat="server" Width="100" />
        <asp:RequiredFieldValidator ID="rf_kfdate" runat="server" ControlToValidate="txt_kfdate" ErrorMessage="必填" /></td></tr>
    <tr><td>扣分情况</td><td><asp:TextBox ID="txt_kf" runat="server" Width="300" />
        <asp:RequiredFieldValidator ID="rf_kf" runat="server" ControlToValidate="txt_kf" ErrorMessage="必填" /></td></tr>
    <tr><td></td><td><asp:Button ID="btn_addkf" runat="server" Text="添加" OnClick="btn_addkf_Click" /></td></tr>
</table>
<asp:Repeater ID="rpt_kf" runat="server">
    <HeaderTemplate><table border="1" cellspacing="0" cellpadding="4">
        <tr><th>日期</th><th>扣分情况</th><th>登记人</th><th>登记时间</th><th>操作</th></tr></HeaderTemplate>
    <ItemTemplate><tr>
        <td><%# Eval("kfdate", "{0:yyyy-MM-dd}") %></td>
        <td><%# Eval("kf") %></td>
        <td><%# Eval("username") %></td>
        <td><%# Eval("adddate", "{0:yyyy-MM-dd HH:mm}") %></td>
        <td><a href="#" onclick="return delkf(<%# Eval("id") %>, this)">删除</a></td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</form>
</body>
</html>
