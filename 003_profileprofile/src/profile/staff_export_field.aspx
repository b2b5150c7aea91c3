<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="staff_export_field.aspx.cs" Inherits="profile.profile.staff_export_field" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>导出字段设置</title>
</head>
<body>
    <form runat="server">
        <h3>导出字段设置</h3>
        <p>勾选导出员工档案时使用的字段：</p>
        <asp:CheckBoxList ID="cbl_fileds" runat="server" RepeatColumns="6" RepeatDirection="Horizontal" />
        <p><asp:Button ID="btn_update" runat="server" Text="保存" OnClick="btn_update_Click" /></p>
    </form>
</body>
</html>
