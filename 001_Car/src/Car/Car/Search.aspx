<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="Search.aspx.cs" Inherits="Car.Car.Search" Title="查询" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    // 点击名称加入查询框（司机、车辆以分号分隔；部门取一个）
    function _add(id, a) {
        var t = document.getElementById(id);
        var v = a.textContent;
        if ((';' + t.value).indexOf(';' + v + ';') < 0) t.value = t.value + v + ';';
    }
    function _c1(a) { _add('<%= txt_drivers.ClientID %>', a); }
    function _c2(a) { _add('<%= txt_cars.ClientID %>', a); }
    function _c3(a) { document.getElementById('<%= txt_udept.ClientID %>').value = a.textContent; }
</script>
<h3>用车查询</h3>
<table cellpadding="4">
    <tr><td>部门</td><td><asp:TextBox ID="txt_udept" runat="server" /><asp:Literal ID="lt_depts" runat="server" /></td></tr>
    <tr><td>用车日期</td><td><asp:TextBox ID="txt_startdate" runat="server" /> ~ <asp:TextBox ID="txt_enddate" runat="server" /></td></tr>
    <tr><td>用车人</td><td><asp:TextBox ID="txt_udisplayname" runat="server" /></td></tr>
    <tr><td>派车状态</td><td>
        <asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="all" Selected="True">全部</asp:ListItem>
            <asp:ListItem Value="yes">已派车</asp:ListItem>
            <asp:ListItem Value="no">未派车</asp:ListItem>
        </asp:RadioButtonList>
    </td></tr>
    <tr><td>申请状态</td><td>
        <asp:RadioButtonList ID="rbl_app_type" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="all" Selected="True">全部</asp:ListItem>
            <asp:ListItem Value="normal">正常</asp:ListItem>
            <asp:ListItem Value="cancel">已取消</asp:ListItem>
        </asp:RadioButtonList>
    </td></tr>
    <tr><td>司机</td><td><asp:TextBox ID="txt_drivers" runat="server" Columns="40" /><asp:Literal ID="lt_drivers" runat="server" /></td></tr>
    <tr><td>车辆</td><td><asp:TextBox ID="txt_cars" runat="server" Columns="40" /><asp:Literal ID="lt_car" runat="server" /></td></tr>
    <tr><td>事由</td><td><asp:TextBox ID="txt_reason" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" /></td></tr>
</table>
<asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
    <LayoutTemplate>
        <table border="1" cellspacing="0" cellpadding="4">
            <tr><th>编号</th><th>申请部门</th><th>用车人</th><th>人数</th><th>用车时间</th><th>路线</th><th>事由</th><th>车辆</th><th>司机</th><th>审批状态</th><th>申请状态</th><th>操作</th></tr>
            <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
        </table>
    </LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><a href="details.aspx?id=<%# Eval("id") %>"><%# Eval("id") %></a></td>
            <td><%# Eval("udept") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("udisplayname")) %></td>
            <td><%# Eval("numbers") %></td>
            <td><%# Eval("begintime", "{0:yyyy-MM-dd HH:mm}") %> ~ <%# Eval("endtime", "{0:yyyy-MM-dd HH:mm}") %></td>
            <td><%# Eval("from1") %> → <%# Eval("to1") %></td>
            <td><%# Eval("reason") %></td>
            <td><%# Eval("carname") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("dusername")) %></td>
            <td><%# CarBLLHelper.GetAuditStatus(Eval("audit1status") + "", HttpUtility.HtmlEncode(Eval("audit1name")), Eval("audit2status") + "", HttpUtility.HtmlEncode(Eval("audit2name")), Eval("audit3status") + "", HttpUtility.HtmlEncode(Eval("audit3name")), Eval("process") + "") %></td>
            <td><asp:Label ID="lbl_process" runat="server" /></td>
            <td><asp:HyperLink ID="hl_print" runat="server" Text="打印" Target="_blank" /> <asp:HyperLink ID="hl_cancel" runat="server" Text="取消" /></td>
        </tr>
    </ItemTemplate>
    <EmptyDataTemplate><p>没有符合条件的用车申请。</p></EmptyDataTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
    <Fields><asp:NumericPagerField ButtonCount="10" /></Fields>
</asp:DataPager>
</asp:Content>
