<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../../Book/Logout.aspx.cs" Inherits="Book.Logout" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>退出</title>
</head>
<body>
    <form id="form1" runat="server">
    已退出。
    </form>
</body>
</html>
