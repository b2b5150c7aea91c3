<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Car.M.Default" %>
<%@ Register Assembly="EeekSoft.Web.PopupWin" Namespace="EeekSoft.Web" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>用车管理</title>
</head>
<body>
    <form runat="server">
    <h3>用车管理</h3>
    <ul>
        <li><a href="_new.aspx">申请用车</a></li>
        <li><a href="mycar.aspx">我的用车</a></li>
        <li><a href="_search.aspx">用车查询</a></li>
        <li><a href="_search_status.aspx">车辆/司机空闲查询</a></li>
        <li><a href="Location.aspx">我的位置</a></li>
    </ul>
    <asp:PlaceHolder ID="ph_notcomm" runat="server" Visible="false">
        <ul>
            <asp:PlaceHolder ID="ph_audit" runat="server" Visible="false">
                <li><a href="../Car/audit1.aspx">一级审批</a> <asp:Literal ID="lt_c1" runat="server" /></li>
                <li><a href="../Car/audit2.aspx">二级审批</a> <asp:Literal ID="lt_c2" runat="server" /></li>
            </asp:PlaceHolder>
            <asp:PlaceHolder ID="ph_assign" runat="server" Visible="false">
                <li><a href="../Car/audit3.aspx">派车</a> <asp:Literal ID="lt_c3" runat="server" /></li>
            </asp:PlaceHolder>
            <asp:PlaceHolder ID="ph_drivers" runat="server" Visible="false">
                <li><a href="../Car/MyTask.aspx">我的任务</a> <asp:Literal ID="lt_c4" runat="server" /></li>
            </asp:PlaceHolder>
            <asp:PlaceHolder ID="ph_admin" runat="server" Visible="false">
                <li><a href="carmaintain.aspx">车辆维护</a></li>
                <li><a href="CarMaintain_Add.aspx">新增维护</a></li>
            </asp:PlaceHolder>
        </ul>
    </asp:PlaceHolder>
    <asp:PlaceHolder ID="ph_tip" runat="server">
        <cc1:PopupWin ID="popupWin" runat="server" Title="提示" Message="用车请提前申请，审批通过后由行政派车。" Text="申请用车" Link="_new.aspx" />
    </asp:PlaceHolder>
    </form>
</body>
</html>
