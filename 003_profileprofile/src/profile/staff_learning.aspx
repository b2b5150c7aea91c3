<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="staff_learning.aspx.cs" Inherits="profile.profile.staff_learning" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>培训记录</title>
</head>
<body>
    <form runat="server">
        <h3>培训记录</h3>
        <p>
            姓名：<asp:TextBox ID="txt_displayname" runat="server" />
            部门：<asp:TextBox ID="txt_dept" runat="server" />
            课程：<asp:TextBox ID="txt_coursename" runat="server" />
            开始日期：<asp:TextBox ID="txt_from" runat="server" Width="90" />
            至 <asp:TextBox ID="txt_to" runat="server" Width="90" />
            <asp:Button ID="btn_search" runat="server" Text="查询" />
        </p>
        <asp:GridView ID="GridView1" runat="server" DataSourceID="sds_data" AutoGenerateColumns="False" AllowPaging="True" PageSize="20" EmptyDataText="没有记录">
            <Columns>
                <asp:BoundField DataField="displayname" HeaderText="姓名" />
                <asp:BoundField DataField="dept" HeaderText="部门" />
                <asp:BoundField DataField="coursename" HeaderText="课程" />
                <asp:BoundField DataField="from1" HeaderText="开始时间" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="to1" HeaderText="结束时间" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="hours" HeaderText="课时" />
                <asp:BoundField DataField="teacher" HeaderText="讲师" />
                <asp:BoundField DataField="score" HeaderText="成绩" />
                <asp:BoundField DataField="note" HeaderText="备注" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="sds_data" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
            SelectCommand="select hr_learning.id, displayname, dept, coursename, from1, to1, hours, teacher, score, hr_learning.note from hr_learning inner join hr_profiles on hr_learning.staffid=hr_profiles.staffid where displayname like '%'+@displayname+'%' and isnull(dept,'') like '%'+@dept+'%' and coursename like '%'+@coursename+'%' and (@from='' or from1>=@from) and (@to='' or @to>=from1) order by from1 desc">
            <SelectParameters>
                <asp:ControlParameter Name="displayname" ControlID="txt_displayname" PropertyName="Text" ConvertEmptyStringToNull="False" />
                <asp:ControlParameter Name="dept" ControlID="txt_dept" PropertyName="Text" ConvertEmptyStringToNull="False" />
                <asp:ControlParameter Name="coursename" ControlID="txt_coursename" PropertyName="Text" ConvertEmptyStringToNull="False" />
                <asp:ControlParameter Name="from" ControlID="txt_from" PropertyName="Text" ConvertEmptyStringToNull="False" />
                <asp:ControlParameter Name="to" ControlID="txt_to" PropertyName="Text" ConvertEmptyStringToNull="False" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
