<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Audit3_Audit.aspx.cs" Inherits="Car.Car.Audit3_Audit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>派车</title>
</head>
<body>
<form id="form1" runat="server">
    <table cellpadding="4">
        <tr><td>申请编号</td><td><a href="details.aspx?id=<%= id %>" target="_blank">查看申请 <%= id %></a></td></tr>
        <tr><td>用车时间</td><td><asp:Label ID="lbl_begintime" runat="server" /> ~ <asp:Label ID="lbl_endtime" runat="server" /></td></tr>
        <tr><td>车辆</td><td>
            <asp:DropDownList ID="ddl_car" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddl_car_SelectedIndexChanged">
                <asp:ListItem Value="">--请选择车辆--</asp:ListItem>
            </asp:DropDownList>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddl_car" ErrorMessage="请选择车辆" ForeColor="Red" />
            <asp:Label ID="lbl_tip" runat="server" ForeColor="Red" />
        </td></tr>
        <tr><td>司机</td><td>
            <asp:DropDownList ID="ddl_driver" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddl_driver_SelectedIndexChanged">
                <asp:ListItem Value="">--请选择司机--</asp:ListItem>
            </asp:DropDownList>
            <asp:RequiredFieldValidator ID="r2" runat="server" ControlToValidate="ddl_driver" ErrorMessage="请选择司机" ForeColor="Red" />
            <asp:Label ID="lbl_tip2" runat="server" ForeColor="Red" />
        </td></tr>
        <tr><td>派车意见</td><td>
            <asp:RadioButtonList ID="ddl_totalpoint" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="1" Selected="True">派车</asp:ListItem>
                <asp:ListItem Value="-1">拒绝</asp:ListItem>
            </asp:RadioButtonList>
        </td></tr>
        <tr><td>备注</td><td><asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
        <tr><td>通知司机手机</td><td><asp:TextBox ID="txt_noticemobile" runat="server" /></td></tr>
        <tr><td>通知申请人手机</td><td><asp:TextBox ID="txt_contacttel" runat="server" /></td></tr>
        <tr><td></td><td>
            <asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
            <asp:HiddenField ID="hf_udisplayname" runat="server" />
            <asp:HiddenField ID="hf_orgin_carid" runat="server" />
        </td></tr>
    </table>
</form>
</body>
</html>
