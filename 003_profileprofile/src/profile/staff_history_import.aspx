<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="staff_history_import.aspx.cs" Inherits="profile.profile.staff_history_import" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>履历导入</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>履历导入</h3>
        <p>
            <a href="staff_history_import.aspx?types=edu">教育经历</a> |
            <a href="staff_history_import.aspx?types=works">工作经历</a> |
            <a href="staff_history_import.aspx?types=tech">技能</a> |
            <a href="staff_history_import.aspx?types=promote">晋升</a> |
            <a href="staff_history_import.aspx?types=jc">奖惩</a> |
            <a href="staff_history_import.aspx?types=other">体检</a>
        </p>
        <p>请按模板填写（第一行为列名），员工号与员工档案对应。<a href="template/<%= HttpUtility.UrlPathEncode(templte_name) %>.xlsx">下载模板</a></p>
        <p>
            Excel 文件：<asp:FileUpload ID="FileUpload1" runat="server" />
            <asp:Button ID="Button1" runat="server" Text="导入" OnClick="btn_submit_Click" />
        </p>
        <p><a href="staff_history_list.aspx?types=<%= HttpUtility.UrlEncode(Request.QueryString["types"]) %>">查看履历</a></p>
    </form>
</body>
</html>
