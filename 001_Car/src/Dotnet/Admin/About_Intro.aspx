<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="About_Intro.aspx.cs" Inherits="Dotnet.Admin.About_Intro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>关于</title>
</head>
<body>
    <form runat="server">
        <h3>关于本系统</h3>
        <p>企业应用：车辆管理、人事档案等办公模块。</p>
    </form>
</body>
</html>
