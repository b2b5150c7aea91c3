<%@ Page Title="取消申请" Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="delete.aspx.cs" Inherits="Car.Car.Delete" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>取消用车申请</h3>
    <asp:HiddenField ID="hf_myemail" runat="server" />
    <p>确定要取消编号为 <%= HttpUtility.HtmlEncode(Request.QueryString["id"]) %> 的用车申请吗？取消后将邮件通知相关人员。
        <a href="details.aspx?id=<%= HttpUtility.UrlEncode(Request.QueryString["id"]) %>">查看详情</a></p>
    <p><asp:Button ID="Button1" runat="server" Text="确定取消" OnClick="Button1_Click" />
        <a href="mycar.aspx">返回</a></p>
</asp:Content>
