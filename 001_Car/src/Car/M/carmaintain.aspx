<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CarMaintain.aspx.cs" Inherits="Car.m.CarMaintain" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>车辆维护</title>
</head>
<body>
    <form runat="server">
    <p><a href="default.aspx">首页</a> | <a href="CarMaintain_Add.aspx">新增维护</a></p>
    <h3>车辆维护</h3>
    <p>关键字 <asp:TextBox ID="txt_key" runat="server" placeholder="车辆/类型/说明" />
    <asp:Button ID="btn_search" runat="server" Text="查询" /></p>
    <asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
        SelectCommand="select id, carname, types, fee, maintaindate, note, opusername from car_maintain where carname like '%' + @key + '%' or types like '%' + @key + '%' or note like '%' + @key + '%' order by id desc">
        <SelectParameters>
            <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" Type="String" DefaultValue="" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:ListView ID="lv_lists" runat="server" DataSourceID="sds">
        <LayoutTemplate>
            <table border="1" cellspacing="0" cellpadding="3">
                <tr><th>车辆</th><th>日期</th><th>类型</th><th>费用</th><th>说明</th><th>经办人</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><a href="CarMaintain_Add.aspx?id=<%# Eval("id") %>"><%# Eval("carname") %></a></td>
                <td><%# Eval("maintaindate", "{0:yyyy-MM-dd}") %></td>
                <td><%# Eval("types") %></td>
                <td><%# Eval("fee") %></td>
                <td><%# Eval("note") %></td>
                <td><%# Eval("opusername") %></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>没有记录</EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields><asp:NumericPagerField /></Fields>
    </asp:DataPager>
    </form>
</body>
</html>
