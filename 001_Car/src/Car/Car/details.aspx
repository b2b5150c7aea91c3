<%@ Page Title="申请详情" Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="details.aspx.cs" Inherits="Car.Car.Details" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>用车申请详情（编号：<%= HttpUtility.HtmlEncode(id) %>）</h3>
    <p><asp:Literal ID="lbl_tip" runat="server"></asp:Literal> 当前状态：<%= result %></p>
    <asp:Panel ID="pnl_detail" runat="server">
    <table border="1" cellspacing="0" cellpadding="4" style="border-collapse:collapse;">
        <tr><td>申请时间</td><td><asp:Label ID="dt_createdate" runat="server" ClientIDMode="Static"></asp:Label></td>
            <td>申请部门</td><td><asp:Label ID="udept" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>申请人</td><td><asp:Label ID="udisplayname" runat="server" ClientIDMode="Static"></asp:Label></td>
            <td>联系电话</td><td><asp:Label ID="utel" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>乘车人数</td><td><asp:Label ID="numbers" runat="server" ClientIDMode="Static"></asp:Label></td>
            <td>用车类型</td><td><asp:Label ID="usecartype" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>开始时间</td><td><asp:Label ID="dt_begintime" runat="server" ClientIDMode="Static"></asp:Label></td>
            <td>结束时间</td><td><asp:Label ID="dt_endtime" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>去时</td><td colspan="3"><asp:Label ID="from1" runat="server" ClientIDMode="Static"></asp:Label> →
            <asp:Label ID="to1" runat="server" ClientIDMode="Static"></asp:Label>
            <asp:Literal ID="lbl_address1" runat="server"></asp:Literal></td></tr>
        <tr><td>回时</td><td colspan="3"><asp:Label ID="from2" runat="server" ClientIDMode="Static"></asp:Label> →
            <asp:Label ID="to2" runat="server" ClientIDMode="Static"></asp:Label>
            <asp:Literal ID="lbl_address2" runat="server"></asp:Literal></td></tr>
        <tr><td>用车事由</td><td colspan="3"><asp:Label ID="reason" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>其它要求</td><td colspan="3"><asp:Label ID="specialrequire" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>附件</td><td colspan="3"><asp:Label ID="attach" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>用车人</td><td><asp:Label ID="contactname" runat="server" ClientIDMode="Static"></asp:Label></td>
            <td>用车部门</td><td><asp:Label ID="contactdept" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>用车人电话</td><td colspan="3"><asp:Label ID="contacttel" runat="server" ClientIDMode="Static"></asp:Label></td></tr>
        <tr><td>车辆</td><td><asp:Literal ID="carname" runat="server"></asp:Literal>
            <asp:Literal ID="carnum" runat="server"></asp:Literal>
            <asp:Literal ID="carcolor" runat="server"></asp:Literal></td>
            <td>司机</td><td><asp:Literal ID="dusername" runat="server"></asp:Literal>
            <asp:Literal ID="dtel" runat="server"></asp:Literal></td></tr>
        <tr><td>第一审批</td><td colspan="3"><asp:Literal ID="audit1" runat="server"></asp:Literal></td></tr>
        <tr><td>第二审批</td><td colspan="3"><asp:Literal ID="audit2" runat="server"></asp:Literal></td></tr>
        <tr><td>行政派车</td><td colspan="3"><asp:Literal ID="audit3" runat="server"></asp:Literal></td></tr>
    </table>
    </asp:Panel>
    <p>
        <asp:PlaceHolder ID="pl_op" runat="server">
            <a href="print.aspx?id=<%= HttpUtility.UrlEncode(id) %>" target="_blank">打印派车单</a>
            <a href="delete.aspx?id=<%= HttpUtility.UrlEncode(id) %>">取消申请</a>
        </asp:PlaceHolder>
        <a href="mycar.aspx">返回我的申请</a>
    </p>
</asp:Content>
