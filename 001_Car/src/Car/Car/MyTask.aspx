<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="MyTask.aspx.cs" Inherits="Car.Car.MyTask" Title="我的任务" %>
<asp:Content ID="h1" ContentPlaceHolderID="head" runat="server">
<style type="text/css">.gray, .gray a { color: gray; }</style>
</asp:Content>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>我的出车任务</h3>
<table border="1" cellspacing="0" cellpadding="4">
    <tr><th>编号</th><th>出车时间</th><th>车辆</th><th>用车部门</th><th>用车人</th><th>电话</th><th>人数</th><th>路线</th><th>事由</th></tr>
<asp:Repeater ID="rpt_list" runat="server">
    <ItemTemplate>
        <tr class="<%# isOld(Eval("begintime")) %>">
            <td><a href="details.aspx?id=<%# Eval("id") %>"><%# Eval("id") %></a></td>
            <td><%# Eval("begintime", "{0:yyyy-MM-dd HH:mm}") %></td>
            <td><%# Eval("name") %></td>
            <td><%# Eval("udept") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("udisplayname")) %></td>
            <td><%# Eval("utel") %></td>
            <td><%# Eval("numbers") %></td>
            <td><%# Eval("from1") %> → <%# Eval("to1") %></td>
            <td><%# Eval("reason") %></td>
        </tr>
    </ItemTemplate>
</asp:Repeater>
</table>
</asp:Content>
