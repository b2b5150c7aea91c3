<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="Cld.aspx.cs" Inherits="Car.Car.Cld" Title="用车日历" %>
<%@ Register Assembly="DayPilot" Namespace="DayPilot.Web.Ui" TagPrefix="DayPilot" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>用车日历（一周）</h3>
<asp:RadioButtonList ID="rbl_types" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbl_types_SelectedIndexChanged">
    <asp:ListItem Value="car" Selected="True">按车辆</asp:ListItem>
    <asp:ListItem Value="driver">按司机</asp:ListItem>
</asp:RadioButtonList>
开始日期：<asp:TextBox ID="txt_day" runat="server" Width="100" />
<asp:Button ID="btn_search" runat="server" Text="查询" OnClick="btn_search_Click" />
<table>
    <tr>
        <td valign="top"><asp:ListBox ID="lb_cat" runat="server" Rows="15" Width="200" AutoPostBack="true" OnSelectedIndexChanged="lb_cat_SelectedIndexChanged" /></td>
        <td valign="top">
            <DayPilot:DayPilotCalendar ID="cal" runat="server" Days="7" DataStartField="begintime" DataEndField="endtime" DataTextField="reason" DataValueField="id" BorderWidth="1" />
        </td>
    </tr>
</table>
</asp:Content>
