<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="staff_staff_Import.aspx.cs" Inherits="profile.profile.staff_staff_Import" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>员工档案导入</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>员工档案导入</h3>
        <p>请按模板填写（第一行为列名），部门填写完整部门路径。<a href="template/Staff_Template.xlsx">下载员工导入模板</a></p>
        <p>
            Excel 文件：<asp:FileUpload ID="FileUpload1" runat="server" />
            <asp:Button ID="Button1" runat="server" Text="导入" OnClick="Button1_Click" />
        </p>
        <p><a href="staff_history_import.aspx?types=edu">履历导入</a> | <a href="staff_history_list.aspx?types=edu">履历查询</a> | <a href="staff_learning.aspx">培训记录</a> | <a href="staff_export_field.aspx">导出字段</a> | <a href="reporting_intro.aspx">员工统计</a></p>
    </form>
</body>
</html>
