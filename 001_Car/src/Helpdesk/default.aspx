<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>安装完成</title>
</head>
<body>
    安装完成。<a href="../Car/Car/login.aspx">登录用车管理系统</a>
</body>
</html>
