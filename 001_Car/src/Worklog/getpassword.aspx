<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="getpassword.aspx.cs" Inherits="Worklog.getpassword" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>找回密码</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>找回密码</h3>
        <p>手机号：<asp:TextBox ID="txt_mobile" runat="server" MaxLength="11" />
            <asp:Button ID="txt_getcode" runat="server" Text="获取验证码" OnClick="txt_getcode_Click" /></p>
        <p>验证码：<asp:TextBox ID="txt_code" runat="server" />
            <asp:Button ID="btn_getpassword" runat="server" Text="下一步" OnClick="btn_getpassword_Click" /></p>
    </form>
</body>
</html>
