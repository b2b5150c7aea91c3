<%@ Page Title="用车管理系统" Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="_default.aspx.cs" Inherits="Car.Car._default" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>欢迎使用用车管理系统</h3>
    <table border="1" cellspacing="0" cellpadding="6" style="border-collapse:collapse;">
        <tr>
            <td><a href="New.aspx">申请用车</a></td>
            <td>填写用车申请，选择审批人，提交后通知审批人</td>
        </tr>
        <tr>
            <td><a href="mycar.aspx">我的申请</a></td>
            <td>查看审批进度、打印派车单、取消申请</td>
        </tr>
        <tr>
            <td><a href="SearchStatus.aspx">车辆司机状态</a></td>
            <td>查看某一时段车辆和司机是否空闲</td>
        </tr>
        <tr id="tr_driver" runat="server" visible="false">
            <td><a href="drivers_mgr.aspx">司机管理</a> <a href="car_addedit.aspx">车辆管理</a></td>
            <td>管理司机与车辆，派车请见左侧“派车”</td>
        </tr>
    </table>
</asp:Content>
