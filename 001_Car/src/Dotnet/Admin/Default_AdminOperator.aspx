<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default_AdminOperator.aspx.cs" Inherits="Dotnet.Admin.Default_AdminOperator" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>默认管理员</title>
</head>
<body>
    <form runat="server">
        <h3>默认管理员（操作员）</h3>
        <asp:TextBox ID="txt_default_admin_operatename" runat="server" Width="300" />
        <asp:Button ID="txt_save" runat="server" Text="保存" OnClick="txt_save_Click" />
    </form>
</body>
</html>
