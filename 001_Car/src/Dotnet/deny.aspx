<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="deny.aspx.cs" Inherits="Vote.deny" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>没有权限</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>对不起，您没有访问该页面的权限。</h3>
        <p><a href="javascript:history.back()">返回</a></p>
    </form>
</body>
</html>
