<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="Reporting_oil_car.aspx.cs" Inherits="Car.Car.Reporting_Oil" Title="油耗里程报表" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>
    <asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" /> 年
    <asp:DropDownList ID="ddl_month" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" /> 月
</p>
<h3><asp:Label ID="lbl_title" runat="server" /></h3>
<asp:ListView ID="lv_lists" runat="server">
    <LayoutTemplate>
        <table border="1" cellspacing="0" cellpadding="4">
            <tr><th>车辆</th><th>车牌号</th><th>座位</th><th>耗油（升）</th><th>油费（元）</th><th>里程（公里）</th></tr>
            <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
        </table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr><td><%# Eval("carname") %></td><td><%# Eval("carnum") %></td><td><%# Eval("num") %></td><td><%# Eval("oil") %></td><td><%# Eval("oilfee") %></td><td><%# Eval("km") %></td></tr>
    </ItemTemplate>
    <EmptyDataTemplate>没有在用车辆</EmptyDataTemplate>
</asp:ListView>
</asp:Content>
