<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Users_Xfpinyin.aspx.cs" Inherits="Dotnet.Admin.Users_Xfpinyin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>重建拼音首字母</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>按姓名重新生成全部用户的拼音首字母</h3>
        <asp:Button ID="btn_fix_pin" runat="server" Text="重建拼音" OnClick="btn_fix_pin_Click" />
    </form>
</body>
</html>
