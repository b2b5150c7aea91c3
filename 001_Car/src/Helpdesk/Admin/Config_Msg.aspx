<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Config_Msg.aspx.cs" Inherits="Helpdesk.Admin.Config_Msg" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>短信设置</title>
</head>
<body>
    <form runat="server">
        <h3>短信设置</h3>
        <table>
            <tr><td>启用短信</td><td><asp:CheckBox ID="cb_issendmsg" runat="server" Text="发送短信通知" /></td></tr>
            <tr><td>账号</td><td><asp:TextBox ID="txt_username" runat="server" /></td></tr>
            <tr><td>密码</td><td><asp:TextBox ID="txt_pwd" runat="server" /></td></tr>
            <tr><td>接口地址</td><td><asp:TextBox ID="txt_url" runat="server" Width="300" /></td></tr>
            <tr><td></td><td><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /></td></tr>
            <tr><td>测试手机号</td><td><asp:TextBox ID="txt_testemail" runat="server" />
                <asp:Button ID="test" runat="server" Text="保存并发送测试短信" OnClick="test_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
