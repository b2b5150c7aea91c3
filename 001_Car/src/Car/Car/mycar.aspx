<%@ Page Title="我的申请" Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="MyCar.aspx.cs" Inherits="Car.Car.MyCar" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>我的申请</h3>
    <p>
        <asp:CheckBox ID="cb_hiddlecancel" runat="server" Text="隐藏已取消的申请" AutoPostBack="true" OnCheckedChanged="cb_hiddlecancel_CheckedChanged" />
        <asp:CheckBox ID="cb_shownotassign" runat="server" Text="只显示未派车的申请" AutoPostBack="true" OnCheckedChanged="cb_shownotassign_CheckedChanged" />
    </p>
    <asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound" OnPagePropertiesChanging="lv_lists_PagePropertiesChanging">
        <LayoutTemplate>
            <table border="1" cellspacing="0" cellpadding="4" style="border-collapse:collapse;">
                <tr>
                    <th>编号</th><th>申请时间</th><th>用车事由</th><th>用车时间</th><th>路线</th><th>人数</th>
                    <th>车辆</th><th>司机</th><th>审批状态</th><th>状态</th><th>操作</th>
                </tr>
                <asp:PlaceHolder ID="itemPlaceholder" runat="server"></asp:PlaceHolder>
            </table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("id") %></td>
                <td><%# Eval("createdate", "{0:yyyy-MM-dd HH:mm}") %></td>
                <td><a href="details.aspx?id=<%# Eval("id") %>"><%# HttpUtility.HtmlEncode(Eval("reason")) %></a></td>
                <td><%# Eval("begintime", "{0:MM-dd HH:mm}") %> 至 <%# Eval("endtime", "{0:MM-dd HH:mm}") %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("from1")) %> → <%# HttpUtility.HtmlEncode(Eval("to1")) %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("numbers")) %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("carname")) %></td>
                <td><%# HttpUtility.HtmlEncode(Eval("dusername")) %></td>
                <td><%# CarBLLHelper.GetAuditStatus(Eval("audit1status").ToString(), HttpUtility.HtmlEncode(Eval("audit1name")), Eval("audit2status").ToString(), HttpUtility.HtmlEncode(Eval("audit2name")), Eval("audit3status").ToString(), HttpUtility.HtmlEncode(Eval("audit3name")), Eval("process").ToString()) %></td>
                <td><asp:Label ID="lbl_process" runat="server"></asp:Label></td>
                <td><a href="details.aspx?id=<%# Eval("id") %>">详情</a>
                    <asp:HyperLink ID="hl_print" runat="server" Target="_blank">打印</asp:HyperLink>
                    <asp:HyperLink ID="hl_cancel" runat="server">取消</asp:HyperLink></td>
            </tr>
        </ItemTemplate>
        <EmptyDataTemplate>
            <p>没有申请记录。<a href="New.aspx">申请用车</a></p>
        </EmptyDataTemplate>
    </asp:ListView>
    <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists" PageSize="20">
        <Fields>
            <asp:NextPreviousPagerField ButtonType="Link" ShowFirstPageButton="true" ShowLastPageButton="true" FirstPageText="首页" PreviousPageText="上一页" NextPageText="下一页" LastPageText="末页" />
        </Fields>
    </asp:DataPager>
</asp:Content>
