<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="appformaudit2.aspx.cs" Inherits="Car.Car.Audit2_Audit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>二级审批</title>
</head>
<body>
<form id="form1" runat="server">
    <table cellpadding="4">
        <tr><td>申请编号</td><td><a href="details.aspx?id=<%= Server.HtmlEncode(Request.QueryString["id"]) %>" target="_blank">查看申请 <%= Server.HtmlEncode(Request.QueryString["id"]) %></a></td></tr>
        <tr><td>审批意见</td><td>
            <asp:RadioButtonList ID="ddl_totalpoint" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="1" Selected="True">同意</asp:ListItem>
                <asp:ListItem Value="-1">拒绝</asp:ListItem>
            </asp:RadioButtonList>
        </td></tr>
        <tr><td>备注</td><td><asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" /></td></tr>
    </table>
</form>
</body>
</html>
