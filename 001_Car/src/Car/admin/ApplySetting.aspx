<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplySetting.aspx.cs" Inherits="Car.admin.ApplySetting" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>申请设置</title>
</head>
<body>
<form runat="server">
<p><a href="../Car/default.aspx">返回首页</a></p>
<h3>申请设置</h3>
<asp:CheckBox ID="cb_allow_select_car" runat="server" Text="申请人可以自己选择车辆" AutoPostBack="true" OnCheckedChanged="cb_allow_select_car_CheckedChanged" />
</form>
</body>
</html>
