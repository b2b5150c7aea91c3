<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="Back_Detail.aspx.cs" Inherits="Car.Car.Back_Detail" Title="还车详情" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>还车详情</h3>
<asp:Panel ID="pl_cnt" runat="server">
<table cellpadding="4">
    <tr><td>车辆</td><td><asp:Label ID="carinfo" runat="server" /></td></tr>
    <tr><td>还车时间</td><td><asp:Label ID="backdate" runat="server" /></td></tr>
    <tr><td>出车里程(km)</td><td><asp:Label ID="km1" runat="server" /></td></tr>
    <tr><td>还车里程(km)</td><td><asp:Label ID="km2" runat="server" /></td></tr>
    <tr><td>加油(升)</td><td><asp:Label ID="oil" runat="server" /></td></tr>
    <tr><td>油费(元)</td><td><asp:Label ID="oilfee" runat="server" /></td></tr>
    <tr><td>维修类型</td><td><asp:Label ID="wxtype" runat="server" /></td></tr>
    <tr><td>维修内容</td><td><asp:Label ID="wxcontent" runat="server" /></td></tr>
    <tr><td>维修费用(元)</td><td><asp:Label ID="wxfee" runat="server" /></td></tr>
    <tr><td>还车人</td><td><asp:Label ID="backname" runat="server" /></td></tr>
    <tr><td>备注</td><td><asp:Label ID="backnote" runat="server" /></td></tr>
</table>
</asp:Panel>
<p>本次行驶里程：<%= _totalkm %> km</p>
<p><a href="back.aspx">返回</a></p>
</asp:Content>
