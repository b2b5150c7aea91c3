<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="dayview.aspx.cs" Inherits="Car.Car.dayview" Title="日视图" %>
<asp:Content ID="h1" ContentPlaceHolderID="head" runat="server">
<style type="text/css">
    #cal td { border: 1px solid #ccc; height: 24px; }
    #cal .header, #cal .headerT, #cal .roomheader { background: #eef; white-space: nowrap; }
    #cal .ss { font-size: 11px; color: #666; }
    #cal .busy { background: #f99; }
    #cal .free { background: #fff; }
</style>
</asp:Content>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>车辆日视图</h3>
日期：<asp:TextBox ID="txt_day" runat="server" Width="100" />
<asp:Button ID="go" runat="server" Text="查看" OnClick="go_Click" />
<div id="cal">
<table id="tbl_cal" runat="server" cellspacing="0" cellpadding="2"></table>
</div>
</asp:Content>
