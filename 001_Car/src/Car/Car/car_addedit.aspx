<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="car_addedit.aspx.cs" Inherits="Car.Car.car_addedit" Title="车辆管理" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>车辆管理</h3>
<table border="1" cellspacing="0" cellpadding="4">
    <tr><td>车辆名称</td><td><asp:TextBox ID="txt_carname" runat="server" />
        <asp:RequiredFieldValidator ID="rf_carname" runat="server" ControlToValidate="txt_carname" ErrorMessage="必填" /></td></tr>
    <tr><td>车牌号</td><td><asp:TextBox ID="txt_carnum" runat="server" /></td></tr>
    <tr><td>座位数</td><td><asp:TextBox ID="txt_num" runat="server" Width="60" /> 人</td></tr>
    <tr><td>状态</td><td><asp:DropDownList ID="ddl_status" runat="server">
        <asp:ListItem Value="在用">在用</asp:ListItem>
        <asp:ListItem Value="维修">维修</asp:ListItem>
        <asp:ListItem Value="停用">停用</asp:ListItem>
        <asp:ListItem Value="报废">报废</asp:ListItem>
    </asp:DropDownList></td></tr>
    <tr><td>默认司机</td><td><asp:DropDownList ID="ddl_duid" runat="server" AppendDataBoundItems="true">
        <asp:ListItem Value="-1" Text="" />
    </asp:DropDownList></td></tr>
    <tr><td>颜色</td><td><asp:TextBox ID="txt_color" runat="server" /></td></tr>
    <tr><td>购买日期</td><td><asp:TextBox ID="txt_purchasedate" runat="server" Width="100" /></td></tr>
    <tr><td>价格</td><td><asp:TextBox ID="txt_price" runat="server" Width="100" /> 元</td></tr>
    <tr><td>备注</td><td><asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
    <tr><td></td><td>
        <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
        <asp:Button ID="btn_edit" runat="server" Text="保存" OnClick="btn_edit_Click" />
        <asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_click" CausesValidation="false" OnClientClick="return confirm('确定删除该车辆？');" />
        <% if (carid > 0) { %><a href="Car_Check.aspx?id=<%= carid %>">年检记录</a> <a href="car_addedit.aspx">新增车辆</a><% } %>
    </td></tr>
</table>
<h4>车辆列表</h4>
<asp:SqlDataSource ID="sds_cars" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
    SelectCommand="select id, carname, carnum, num, status, dusername, color from car_lists order by id desc" />
<asp:Repeater ID="rpt_cars" runat="server" DataSourceID="sds_cars">
    <HeaderTemplate><table border="1" cellspacing="0" cellpadding="4">
        <tr><th>车辆名称</th><th>车牌号</th><th>座位</th><th>状态</th><th>司机</th><th>颜色</th><th>操作</th></tr></HeaderTemplate>
    <ItemTemplate><tr>
        <td><%# Eval("carname") %></td><td><%# Eval("carnum") %></td><td><%# Eval("num") %></td>
        <td><%# Eval("status") %></td><td><%# HttpUtility.HtmlEncode(Eval("dusername")) %></td><td><%# Eval("color") %></td>
        <td><a href="car_addedit.aspx?id=<%# Eval("id") %>">编辑</a> <a href="Car_Check.aspx?id=<%# Eval("id") %>">年检</a></td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</asp:Content>
