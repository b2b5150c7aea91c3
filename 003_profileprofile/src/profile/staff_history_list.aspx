<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="staff_history_list.aspx.cs" Inherits="profile.profile.staff_history_list" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>员工履历</title>
    <style>.active { font-weight: bold; }</style>
</head>
<body>
    <form runat="server">
        <h3>员工履历</h3>
        <p>
            <a href="staff_history_list.aspx?types=edu" class="<%= GetActive("edu") %>">教育经历</a> |
            <a href="staff_history_list.aspx?types=works" class="<%= GetActive("works") %>">工作经历</a> |
            <a href="staff_history_list.aspx?types=tech" class="<%= GetActive("tech") %>">技能</a> |
            <a href="staff_history_list.aspx?types=promote" class="<%= GetActive("promote") %>">晋升</a> |
            <a href="staff_history_list.aspx?types=jc" class="<%= GetActive("jc") %>">奖惩</a> |
            <a href="staff_history_list.aspx?types=other" class="<%= GetActive("other") %>">体检</a>
            &nbsp; <a href="staff_history_import.aspx?types=<%= HttpUtility.UrlEncode(Request.QueryString["types"]) %>">导入</a>
        </p>
        <p>
            姓名：<asp:TextBox ID="txt_displayname" runat="server" />
            部门：<asp:TextBox ID="txt_dept" runat="server" />
            关键字：<asp:TextBox ID="txt_key" runat="server" />
            <asp:Button ID="btn_search" runat="server" Text="查询" />
            <asp:LinkButton ID="lb_export" runat="server" Text="导出Excel" OnClick="Export" />
        </p>
        <asp:GridView ID="gv_edu" runat="server" DataSourceID="sds_edu" AutoGenerateColumns="False" AllowPaging="True" PageSize="20"
            OnRowDataBound="gv_edu_RowDataBound" EmptyDataText="没有记录">
            <Columns>
                <asp:BoundField DataField="displayname" HeaderText="姓名" />
                <asp:BoundField DataField="dept" HeaderText="部门" />
                <asp:BoundField DataField="status" HeaderText="状态" />
                <asp:BoundField DataField="from1" HeaderText="开始时间" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="to1" HeaderText="结束时间" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="school" HeaderText="所在学校" />
                <asp:BoundField DataField="company" HeaderText="院系" />
                <asp:BoundField DataField="degree" HeaderText="班级" />
                <asp:BoundField DataField="majorin" HeaderText="专业" />
                <asp:BoundField DataField="note" HeaderText="备注" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="sds_edu" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
            SelectCommand="select hr_6.id, displayname, dept, status, from1, to1, school, company, degree, hr_6.majorin, hr_6.note from hr_6 inner join hr_profiles on hr_6.staffid=hr_profiles.staffid where types=@types and displayname like '%'+@displayname+'%' and isnull(dept,'') like '%'+@dept+'%' and company+school+degree+hr_6.majorin like '%'+@key+'%' order by hr_6.id desc">
            <SelectParameters>
                <asp:QueryStringParameter Name="types" QueryStringField="types" DefaultValue="edu" />
                <asp:ControlParameter Name="displayname" ControlID="txt_displayname" PropertyName="Text" ConvertEmptyStringToNull="False" />
                <asp:ControlParameter Name="dept" ControlID="txt_dept" PropertyName="Text" ConvertEmptyStringToNull="False" />
                <asp:ControlParameter Name="key" ControlID="txt_key" PropertyName="Text" ConvertEmptyStringToNull="False" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
