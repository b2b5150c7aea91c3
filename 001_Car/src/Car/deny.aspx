<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../../Vote/deny.aspx.cs" Inherits="Vote.deny" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>没有权限</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>对不起，您没有权限访问该页面。</h3>
    <a href="javascript:history.back()">返回</a>
    </form>
</body>
</html>
