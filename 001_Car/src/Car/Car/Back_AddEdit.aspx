<%@ Page Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="Back_Edit.aspx.cs" Inherits="Car.Car.Back_AddEdit" Title="还车登记" %>
<asp:Content ID="c1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>还车登记</h3>
<table cellpadding="4">
    <tr><td>车辆</td><td><asp:TextBox ID="txt_carinfo" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>出车里程(km)</td><td><asp:TextBox ID="txt_km1" runat="server" />
        <asp:RequiredFieldValidator ID="rfv_km1" runat="server" ControlToValidate="txt_km1" ErrorMessage="请填写出车里程" ForeColor="Red" />
        <asp:CompareValidator ID="cv_km1" runat="server" ControlToValidate="txt_km1" Operator="DataTypeCheck" Type="Double" ErrorMessage="请填写数字" ForeColor="Red" /></td></tr>
    <tr><td>还车里程(km)</td><td><asp:TextBox ID="txt_km2" runat="server" />
        <asp:RequiredFieldValidator ID="rfv_km2" runat="server" ControlToValidate="txt_km2" ErrorMessage="请填写还车里程" ForeColor="Red" />
        <asp:CompareValidator ID="cv_km2" runat="server" ControlToValidate="txt_km2" Operator="DataTypeCheck" Type="Double" ErrorMessage="请填写数字" ForeColor="Red" /></td></tr>
    <tr><td>加油(升)</td><td><asp:TextBox ID="txt_oil" runat="server" />
        <asp:CompareValidator ID="cv_oil" runat="server" ControlToValidate="txt_oil" Operator="DataTypeCheck" Type="Double" ErrorMessage="请填写数字" ForeColor="Red" /></td></tr>
    <tr><td>油费(元)</td><td><asp:TextBox ID="txt_oilfee" runat="server" />
        <asp:CompareValidator ID="cv_oilfee" runat="server" ControlToValidate="txt_oilfee" Operator="DataTypeCheck" Type="Double" ErrorMessage="请填写数字" ForeColor="Red" /></td></tr>
    <tr><td>维修类型</td><td>
        <asp:RadioButtonList ID="rbl_wxtypes" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Selected="True">无</asp:ListItem>
            <asp:ListItem>保养</asp:ListItem>
            <asp:ListItem>维修</asp:ListItem>
            <asp:ListItem>洗车</asp:ListItem>
            <asp:ListItem>轮胎</asp:ListItem>
            <asp:ListItem>年检</asp:ListItem>
            <asp:ListItem>保险</asp:ListItem>
            <asp:ListItem>其他</asp:ListItem>
        </asp:RadioButtonList>
    </td></tr>
    <tr><td>维修内容</td><td><asp:TextBox ID="txt_wxcontent" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td>维修费用(元)</td><td><asp:TextBox ID="txt_wxfee" runat="server" />
        <asp:CompareValidator ID="cv_wxfee" runat="server" ControlToValidate="txt_wxfee" Operator="DataTypeCheck" Type="Double" ErrorMessage="请填写数字" ForeColor="Red" /></td></tr>
    <tr><td>备注</td><td><asp:TextBox ID="txt_backnote" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td></td><td><asp:Button ID="btn_submit" runat="server" Text="还车" OnClick="submit_Click" /> <a href="back.aspx">返回</a></td></tr>
</table>
</asp:Content>
