<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../Car/MyCar.aspx.cs" Inherits="Car.Car.MyCar" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>我的用车</title>
</head>
<body>
    <form runat="server">
    <p><a href="default.aspx">首页</a> | <a href="_new.aspx">申请用车</a></p>
    <h3>我的用车</h3>
    <p><asp:CheckBox ID="cb_hiddlecancel" runat="server" Text="隐藏已取消" AutoPostBack="true" OnCheckedChanged="cb_hiddlecancel_CheckedChanged" />
    <asp:CheckBox ID="cb_shownotassign" runat="server" Text="只显示未派车" AutoPostBack="true" OnCheckedChanged="cb_shownotassign_CheckedChanged" /></p>
    <asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table border="1" cellspacing="0" cellpadding="3">
                <tr><th>编号</th><th>事由</th><th>开始</th><th>结束</th><th>行程</th><th>车辆</th><th>司机</th><th>状态</th><th></th></tr>
                <tr id="itemPlaceholder" runat="server"></tr>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("id") %></td>
                <td><%# Eval("reason") %></td>
                <td><%# Eval("begintime", "{0:yyyy-MM-dd HH:mm}") %></td>
                <td><%# Eval("endtime", "{0:yyyy-MM-dd HH:mm}") %></td>
                <td><%# Eval("from1") %> - <%# Eval("to1") %></td>
                <td><%# Eval("carname") %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("dusername")) %></td>
                <td><asp:Label ID="lbl_process" runat="server" /></td>
                <td><asp:HyperLink ID="hl_print" runat="server" Text="打印" /> <asp:HyperLink ID="hl_cancel" runat="server" Text="取消" /></td>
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
