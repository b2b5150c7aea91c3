<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="DailyView.aspx.cs" Inherits="Car.Car.DailyView" Title="车辆日程" %>
<%@ Register Assembly="DayPilot" Namespace="DayPilot.Web.Ui" TagPrefix="DayPilot" %>
<asp:Content ID="h1" ContentPlaceHolderID="head" runat="server">
<style type="text/css">
    .dp td, .dp th { border: 1px solid #ccc; }
    .dp .dp-event { background: #fc9; white-space: nowrap; }
    .dp .dp-busy { color: #f90; }
    .dp .dp-nonbusiness { background: #f4f4f4; }
    .dp .dp-selected { background: #9cf; }
</style>
</asp:Content>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>车辆日程</h3>
<table>
    <tr>
        <td valign="top">
            <DayPilot:DayPilotNavigator ID="DayPilotNavigator1" runat="server" CssClass="dp" BoundDayPilotID="DayPilotScheduler1"
                DataStartField="begintime" DataEndField="endtime" DataTextField="title" DataValueField="id"
                OnVisibleRangeChanged="DayPilotNavigator1_VisibleRangeChanged" />
        </td>
        <td valign="top">
            <a href="<%= ClientScript.GetPostBackClientHyperlink(DayPilotScheduler1, "refresh") %>">刷新</a>
            <DayPilot:DayPilotScheduler ID="DayPilotScheduler1" runat="server" CssClass="dp" Days="1" CellDuration="60"
                DataStartField="begintime" DataEndField="endtime" DataTextField="title" DataValueField="id" DataResourceField="carid"
                HeaderDateFormat="yyyy-MM-dd dddd" OnCommand="DayPilotCalendar1_Command" />
        </td>
    </tr>
</table>
</asp:Content>
