<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="Car_Check.aspx.cs" Inherits="Car.Car.Car_Check" Title="车辆年检" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    function delnj(id, a) {
        if (!confirm('确定删除该年检记录？')) return false;
        var x = new XMLHttpRequest();
        x.open('POST', 'ajax/car_insure_nj.aspx');
        x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        x.onload = function () { var tr = a.parentNode.parentNode; tr.parentNode.removeChild(tr); };
        x.send('type=nj&id=' + id);
        return false;
    }
</script>
<h3>车辆年检</h3>
<table border="1" cellspacing="0" cellpadding="4">
    <tr><td>年检人</td><td><asp:TextBox ID="txt_njusername" runat="server" /></td></tr>
    <tr><td>费用</td><td><asp:TextBox ID="txt_money" runat="server" Width="80" /> 元
        <asp:RequiredFieldValidator ID="rf_money" runat="server" ControlToValidate="txt_money" ErrorMessage="必填" /></td></tr>
    <tr><td>年检日期</td><td><asp:TextBox ID="txt_njdate" runat="server" Width="100" />
        <asp:RequiredFieldValidator ID="rf_njdate" runat="server" ControlToValidate="txt_njdate" ErrorMessage="必填" /></td></tr>
    <tr><td>有效期至</td><td><asp:TextBox ID="txt_expiredate" runat="server" Width="100" />
        <asp:RequiredFieldValidator ID="rf_expiredate" runat="server" ControlToValidate="txt_expiredate" ErrorMessage="必填" /></td></tr>
    <tr><td>备注</td><td><asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine" Rows="2" Columns="40" /></td></tr>
    <tr><td></td><td><asp:Button ID="btn_add2" runat="server" Text="添加年检记录" OnClick="btn_add2_Click" /></td></tr>
</table>
<asp:Repeater ID="rpt_nj" runat="server">
    <HeaderTemplate><table border="1" cellspacing="0" cellpadding="4">
        <tr><th>年检日期</th><th>有效期至</th><th>状态</th><th>费用</th><th>年检人</th><th>登记人</th><th>备注</th><th>操作</th></tr></HeaderTemplate>
    <ItemTemplate><tr>
        <td><%# Eval("njdate", "{0:yyyy-MM-dd}") %></td>
        <td><%# Eval("expiredate", "{0:yyyy-MM-dd}") %></td>
        <td><%# insureState(Eval("expiredate")) %></td>
        <td><%# Eval("money") %></td>
        <td><%# Eval("njusername") %></td>
        <td><%# Eval("username") %></td>
        <td><%# Eval("note") %></td>
        <td><a href="#" onclick="return delnj(<%# Eval("id") %>, this)">删除</a></td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</asp:Content>
