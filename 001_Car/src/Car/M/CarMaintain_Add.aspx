<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CarMaintain_Add.aspx.cs" Inherits="Car.m.CarMaintain_Add" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>车辆维护</title>
</head>
<body>
    <form runat="server">
    <p><a href="default.aspx">首页</a> | <a href="carmaintain.aspx">维护列表</a></p>
    <h3>车辆维护</h3>
    <table>
        <tr><td>车辆</td><td><asp:DropDownList ID="ddl_car" runat="server" /></td></tr>
        <tr><td>日期</td><td><asp:TextBox ID="txt_date" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_date" ErrorMessage="*" /></td></tr>
        <tr><td>类型</td><td><asp:RadioButtonList ID="types" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Selected="True">保养</asp:ListItem>
            <asp:ListItem>维修</asp:ListItem>
            <asp:ListItem>洗车</asp:ListItem>
            <asp:ListItem>轮胎</asp:ListItem>
            <asp:ListItem>年检</asp:ListItem>
            <asp:ListItem>保险</asp:ListItem>
            <asp:ListItem>其他</asp:ListItem>
        </asp:RadioButtonList></td></tr>
        <tr><td>费用</td><td><asp:TextBox ID="fee" runat="server" />
            <asp:RequiredFieldValidator ID="rffee" runat="server" ControlToValidate="fee" ErrorMessage="*" /></td></tr>
        <tr><td>说明</td><td><asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_note" ErrorMessage="*" /></td></tr>
        <tr><td>经办人</td><td><asp:TextBox ID="txt_opname" runat="server" ReadOnly="true" /></td></tr>
    </table>
    <asp:Button ID="btn_submit" runat="server" Text="保存" OnClick="save_Click" />
    </form>
</body>
</html>
