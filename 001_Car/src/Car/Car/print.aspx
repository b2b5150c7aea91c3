<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="print.aspx.cs" Inherits="Car.Car.Print" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>派车单</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3 style="text-align:center">派车单</h3>
    <p>编号：<asp:Label ID="ltl_id1" runat="server"></asp:Label>　打印时间：<asp:Label ID="lbl_print1" runat="server"></asp:Label></p>
    <table border="1" cellspacing="0" cellpadding="6" style="border-collapse:collapse;width:100%;">
        <tr><td>用车人</td><td><asp:Label ID="displayname" runat="server"></asp:Label></td>
            <td>用车部门</td><td><asp:Label ID="dept" runat="server"></asp:Label></td></tr>
        <tr><td>用车日期</td><td><asp:Label ID="date" runat="server"></asp:Label></td>
            <td>乘车人数</td><td><asp:Label ID="num" runat="server"></asp:Label></td></tr>
        <tr><td>出车时间</td><td><asp:Label ID="to" runat="server"></asp:Label></td>
            <td>返回时间</td><td><asp:Label ID="back" runat="server"></asp:Label></td></tr>
        <tr><td>目的地</td><td colspan="3"><asp:Label ID="address" runat="server"></asp:Label></td></tr>
        <tr><td>用车事由</td><td colspan="3"><asp:Label ID="reason" runat="server"></asp:Label></td></tr>
        <tr><td>车牌号</td><td><asp:Label ID="carnum" runat="server"></asp:Label></td>
            <td>司机</td><td><asp:Label ID="driver" runat="server"></asp:Label></td></tr>
        <tr><td>第一审批</td><td colspan="3"><asp:Label ID="note1" runat="server"></asp:Label></td></tr>
        <tr><td>第二审批</td><td colspan="3"><asp:Label ID="note2" runat="server"></asp:Label></td></tr>
        <tr><td>行政派车</td><td colspan="3"><asp:Label ID="note3" runat="server"></asp:Label></td></tr>
    </table>
    <p><a href="javascript:window.print()">打印</a></p>
    </form>
</body>
</html>
