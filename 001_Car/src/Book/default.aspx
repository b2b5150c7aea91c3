<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <meta http-equiv="refresh" content="3;url=../Car/login.aspx" />
    <title>用车管理系统</title>
</head>
<body>
    您已退出用车管理系统。<a href="../Car/login.aspx">重新登录</a>
</body>
</html>
