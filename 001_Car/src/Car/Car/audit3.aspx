<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="audit3.aspx.cs" Inherits="Car.Car.Audit3" Title="派车" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    // 审批窗口：Audit3_Audit.aspx 提交后调用 parent.layer.getFrameIndex / parent.layer.close
    var layer = {
        getFrameIndex: function (name) { return name; },
        close: function (name) { var f = document.getElementById(name); if (f) f.parentNode.removeChild(f); }
    };
    function openaudit(id) {
        var f = document.createElement('iframe');
        f.id = f.name = 'f_audit3_' + id;
        f.src = 'Audit3_Audit.aspx?id=' + id;
        f.style.width = '600px'; f.style.height = '480px';
        document.getElementById('popup').appendChild(f);
        return false;
    }
</script>
<h3>派车</h3>
<asp:CheckBox ID="cb_showall" runat="server" Text="显示全部（含已派车）" AutoPostBack="true" OnCheckedChanged="cb_showall_CheckedChanged" />
<div id="popup"></div>
<asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
    <LayoutTemplate>
        <table border="1" cellspacing="0" cellpadding="4">
            <tr><th>编号</th><th>申请部门</th><th>用车人</th><th>人数</th><th>用车时间</th><th>路线</th><th>事由</th><th>申请人</th><th>申请时间</th><th>派车结果</th><th>操作</th></tr>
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
            <td><%# HttpUtility.HtmlEncode(Eval("appusername")) %></td>
            <td><%# Eval("createdate", "{0:yyyy-MM-dd HH:mm}") %></td>
            <td><asp:Label ID="lbl_audit3result" runat="server" Text="待派车" /></td>
            <td><a id="_a_<%# Eval("id") %>" href="Audit3_Audit.aspx?id=<%# Eval("id") %>" onclick="return openaudit(<%# Eval("id") %>)">派车</a></td>
        </tr>
    </ItemTemplate>
    <EmptyDataTemplate><p>没有待派车的用车申请。</p></EmptyDataTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
    <Fields><asp:NumericPagerField ButtonCount="10" /></Fields>
</asp:DataPager>
</asp:Content>
