<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../Car/delete.aspx.cs" Inherits="Car.Car.Delete" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>取消用车</title>
</head>
<body>
    <form runat="server">
    <p><a href="mycar.aspx">我的用车</a></p>
    <h3>取消用车申请</h3>
    <asp:HiddenField ID="hf_myemail" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="确认取消" OnClick="Button1_Click" />
    </form>
</body>
</html>
