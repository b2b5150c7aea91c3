<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="Back.aspx.cs" Inherits="Car.Car.Back" Title="还车" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>还车</h3>
<asp:CheckBox ID="cb_showall" runat="server" Text="只显示近两天起的用车" AutoPostBack="true" OnCheckedChanged="cb_showall_CheckedChanged" />
<asp:ListView ID="lv_lists" runat="server" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
    <LayoutTemplate>
        <table border="1" cellspacing="0" cellpadding="4">
            <tr><th>编号</th><th>申请部门</th><th>用车人</th><th>用车时间</th><th>事由</th><th>申请人</th><th>还车</th><th>还车备注</th></tr>
            <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
        </table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("udept") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("udisplayname")) %></td>
            <td><%# Eval("begintime", "{0:yyyy-MM-dd HH:mm}") %> ~ <%# Eval("endtime", "{0:yyyy-MM-dd HH:mm}") %></td>
            <td><%# Eval("reason") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("appusername")) %></td>
            <td><a <%# GetInfo(Eval("isback"), Eval("id"), Eval("begintime")) %>><%# Eval("isback").ToString() == "1" ? "已还车，查看" : "还车" %></a></td>
            <td><%# Eval("backnote") %></td>
        </tr>
    </ItemTemplate>
    <EmptyDataTemplate><p>没有需要还车的记录。</p></EmptyDataTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
    <Fields><asp:NumericPagerField ButtonCount="10" /></Fields>
</asp:DataPager>
</asp:Content>
