<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_search.aspx.cs" Inherits="Car.m.Search" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>用车查询</title>
</head>
<body>
    <form runat="server">
    <p><a href="default.aspx">首页</a></p>
    <h3>用车查询</h3>
    <p>部门 <asp:TextBox ID="txt_udept" runat="server" /></p>
    <asp:RadioButtonList ID="rbl_date" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="all" Selected="True">全部</asp:ListItem>
        <asp:ListItem Value="today">今天</asp:ListItem>
        <asp:ListItem Value="tomorrow">明天</asp:ListItem>
        <asp:ListItem Value="week">一周内</asp:ListItem>
    </asp:RadioButtonList>
    <asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="all" Selected="True">全部</asp:ListItem>
        <asp:ListItem Value="yes">已派车</asp:ListItem>
        <asp:ListItem Value="no">未派车</asp:ListItem>
    </asp:RadioButtonList>
    <p>关键字 <asp:TextBox ID="txt_key" runat="server" placeholder="车辆/车牌/司机/事由" />
    <asp:Button ID="Button3" runat="server" Text="查询" OnClick="Button3_Click" /></p>
    <asp:ListView ID="lv_lists" runat="server" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table border="1" cellspacing="0" cellpadding="3">
                <tr><th>编号</th><th>部门</th><th>用车人</th><th>事由</th><th>开始</th><th>结束</th><th>行程</th><th>车辆</th><th>司机</th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("id") %></td>
                <td><%# Eval("udept") %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("udisplayname")) %></td>
                <td><%# Eval("reason") %></td>
                <td><%# Eval("begintime", "{0:yyyy-MM-dd HH:mm}") %></td>
                <td><%# Eval("endtime", "{0:yyyy-MM-dd HH:mm}") %></td>
                <td><%# Eval("from1") %> - <%# Eval("to1") %></td>
                <td><%# Eval("carname") %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("dusername")) %></td>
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
