<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="reporting_intro.aspx.cs" Inherits="profile.profile.reporting_intro" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>员工统计</title>
</head>
<body>
    <form runat="server">
        <h3>员工统计</h3>
        <p>在职人数：<asp:Label ID="lbl_total" runat="server" />　本年入职：<asp:Label ID="lbl_joinin" runat="server" />　本年离职：<asp:Label ID="lbl_leave" runat="server" /></p>
        <table border="1" cellspacing="0" cellpadding="4">
            <tr><th>月份</th><th><asp:Label ID="lbl_name3" runat="server" /></th><th><asp:Label ID="lbl_name2" runat="server" /></th><th><asp:Label ID="lbl_name1" runat="server" /></th><th><asp:Label ID="lbl_name0" runat="server" /></th></tr>
            <tr><td>入职</td><td><asp:Label ID="lbl_joinin3" runat="server" /></td><td><asp:Label ID="lbl_joinin2" runat="server" /></td><td><asp:Label ID="lbl_joinin1" runat="server" /></td><td><asp:Label ID="lbl_joinin0" runat="server" /></td></tr>
            <tr><td>离职</td><td><asp:Label ID="lbl_leave3" runat="server" /></td><td><asp:Label ID="lbl_leave2" runat="server" /></td><td><asp:Label ID="lbl_leave1" runat="server" /></td><td><asp:Label ID="lbl_leave0" runat="server" /></td></tr>
        </table>
        <h4>部门在职人数</h4>
        <asp:GridView ID="dl_people" runat="server" AutoGenerateColumns="False" EmptyDataText="没有记录">
            <Columns>
                <asp:BoundField DataField="name" HeaderText="部门" />
                <asp:BoundField DataField="c" HeaderText="人数" />
            </Columns>
        </asp:GridView>
        <h4>学历分布</h4>
        <asp:GridView ID="ddl_study" runat="server" AutoGenerateColumns="False" EmptyDataText="没有记录">
            <Columns>
                <asp:BoundField DataField="name" HeaderText="学历" />
                <asp:BoundField DataField="c" HeaderText="人数" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
