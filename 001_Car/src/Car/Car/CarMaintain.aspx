<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="CarMaintain.aspx.cs" Inherits="Car.Car.CarMaintain" Title="车辆维修保养" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    // 点选常用项：金额填入费用，其他文字加到说明
    function _c(a) {
        var t = a.innerText || a.textContent;
        if (/^\d+(\.\d+)?$/.test(t)) { document.getElementById('<%= fee.ClientID %>').value = t; }
        else { var n = document.getElementById('<%= note.ClientID %>'); n.value = n.value ? n.value + ' ' + t : t; }
        return false;
    }
</script>
<h3>车辆维修保养</h3>
<table border="1" cellspacing="0" cellpadding="4">
    <tr><td>车辆</td><td><asp:DropDownList ID="ddl_car" runat="server" />
        <asp:RequiredFieldValidator ID="rf" runat="server" ControlToValidate="ddl_car" InitialValue="" ErrorMessage="请选择车辆" /></td></tr>
    <tr><td>经办人</td><td><asp:TextBox ID="opusername" runat="server" /></td></tr>
    <tr><td>登记日期</td><td><asp:TextBox ID="opdate" runat="server" Width="100" /></td></tr>
    <tr><td>维护日期</td><td><asp:TextBox ID="maintaindate" runat="server" Width="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="maintaindate" ErrorMessage="必填" /></td></tr>
    <tr><td>维护类型</td><td><asp:RadioButtonList ID="types" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem>保养</asp:ListItem>
        <asp:ListItem>维修</asp:ListItem>
        <asp:ListItem>洗车</asp:ListItem>
        <asp:ListItem>轮胎</asp:ListItem>
        <asp:ListItem>年检</asp:ListItem>
        <asp:ListItem>保险</asp:ListItem>
        <asp:ListItem>其他</asp:ListItem>
    </asp:RadioButtonList></td></tr>
    <tr><td>费用</td><td><asp:TextBox ID="fee" runat="server" Width="100" /> 元
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="fee" ErrorMessage="必填" />
        <asp:Literal ID="lt_m2" runat="server" /></td></tr>
    <tr><td>说明</td><td><asp:TextBox ID="note" runat="server" TextMode="MultiLine" Rows="3" Columns="40" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator43" runat="server" ControlToValidate="note" ErrorMessage="必填" />
        <asp:Literal ID="lt_m1" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" /></td></tr>
</table>
<h4>维护记录</h4>
<asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" OnSelecting="sds_Selecting"
    SelectCommand="select id, carname, types, fee, maintaindate, note, opUserName, opDate from car_maintain where (@uid = 0 or uid = @uid) order by id desc">
    <SelectParameters>
        <asp:Parameter Name="uid" Type="Int32" DefaultValue="0" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:GridView ID="gv_list" runat="server" DataSourceID="sds" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" CellPadding="4" EmptyDataText="没有记录">
    <Columns>
        <asp:BoundField DataField="carname" HeaderText="车辆" />
        <asp:BoundField DataField="types" HeaderText="类型" />
        <asp:BoundField DataField="fee" HeaderText="费用" />
        <asp:BoundField DataField="maintaindate" HeaderText="维护日期" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="note" HeaderText="说明" />
        <asp:BoundField DataField="opUserName" HeaderText="经办人" />
        <asp:BoundField DataField="opDate" HeaderText="登记日期" DataFormatString="{0:yyyy-MM-dd}" />
    </Columns>
</asp:GridView>
</asp:Content>
