<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="drivers_mgr.aspx.cs" Inherits="Car.Car.Drivers_Mgr" Title="司机管理" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>司机管理</h3>
<p><a href="driver_addedit.aspx">添加司机</a></p>
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
    <ContentTemplate>
        <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" AllowSorting="true"
            OnSorting="GridView1_Sorting" DataKeyNames="uid" CellPadding="4" EmptyDataText="没有司机">
            <Columns>
                <asp:BoundField DataField="displayname" HeaderText="姓名" SortExpression="displayname" />
                <asp:BoundField DataField="username" HeaderText="用户名" SortExpression="username" />
                <asp:BoundField DataField="tel" HeaderText="电话" SortExpression="tel" />
                <asp:BoundField DataField="mobile" HeaderText="手机" SortExpression="mobile" />
                <asp:BoundField DataField="drivercartype" HeaderText="准驾车型" SortExpression="drivercartype" />
                <asp:BoundField DataField="firstdriver" HeaderText="初次领证" SortExpression="firstdriver" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="to1" HeaderText="驾照有效期至" SortExpression="to1" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="birthday" HeaderText="出生日期" SortExpression="birthday" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="note" HeaderText="备注" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate>
                        <a href="driver_addedit.aspx?uid=<%# Eval("uid") %>">编辑</a>
                        <a href="driver_kf.aspx?uid=<%# Eval("uid") %>">扣分</a>
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
    SelectCommand="select users_users.uid, displayname, username, tel, mobile, drivercartype, firstdriver, to1, birthday, drivers_info.note from users_users inner join users_usersinroles on users_users.uid = users_usersinroles.uid left join drivers_info on drivers_info.duid = users_users.uid where rolename = @rolename">
    <SelectParameters>
        <asp:Parameter Name="rolename" Type="String" DefaultValue="drivers" />
    </SelectParameters>
</asp:SqlDataSource>
</asp:Content>
