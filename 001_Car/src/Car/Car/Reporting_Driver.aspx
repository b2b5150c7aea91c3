<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="Reporting_Driver.aspx.cs" Inherits="Car.Car.Reporting_Driver" Title="司机工时报表" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>
    <asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" /> 年
    <asp:DropDownList ID="ddl_month" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" /> 月
</p>
<h3><asp:Label ID="lbl_title" runat="server" /></h3>
<asp:ListView ID="lv_lists" runat="server">
    <LayoutTemplate>
        <table border="1" cellspacing="0" cellpadding="4">
            <tr><th>司机</th><th>用户名</th><th>部门</th><th>工作小时数</th></tr>
            <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
        </table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr><td><%# HttpUtility.HtmlEncode(Eval("displayname")) %></td><td><%# Eval("username") %></td><td><%# Eval("department") %></td><td><%# Eval("hours") %></td></tr>
    </ItemTemplate>
    <EmptyDataTemplate>没有司机</EmptyDataTemplate>
</asp:ListView>
</asp:Content>
