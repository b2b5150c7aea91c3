<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserTb.aspx.cs" Inherits="Car.admin.UserTb" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>同步用户</title>
</head>
<body>
<form id="form1" runat="server">
<p><a href="../Car/default.aspx">返回首页</a></p>
<h3>从 appform 数据库同步用户和角色</h3>
<p><asp:Button ID="tb_user" runat="server" Text="同步用户" OnClick="tb_user_Click" OnClientClick="return confirm('将用 appform 数据库的用户替换本系统的全部用户，确定？');" /></p>
<p><asp:Button ID="btn_role" runat="server" Text="同步角色" OnClick="btn_role_Click" /></p>
</form>
</body>
</html>
