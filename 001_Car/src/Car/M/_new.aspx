<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_new.aspx.cs" Inherits="Car.M.New" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>申请用车</title>
</head>
<body>
    <form runat="server" enctype="multipart/form-data">
    <p><a href="default.aspx">首页</a> | <a href="mycar.aspx">我的用车</a></p>
    <h3>申请用车</h3>
    <asp:HiddenField ID="hf_myemail" runat="server" />
    <table>
        <tr><td>部门</td><td><asp:TextBox ID="txt_udept" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_udept" ErrorMessage="*" /></td></tr>
        <tr><td>事由</td><td><asp:TextBox ID="txt_reason" runat="server" TextMode="MultiLine" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_reason" ErrorMessage="*" /></td></tr>
        <tr><td>用车人</td><td><asp:TextBox ID="txt_udisplayname" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_udisplayname" ErrorMessage="*" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="txt_utel" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txt_utel" ErrorMessage="*" /></td></tr>
        <tr><td>人数</td><td><input type="number" name="total" value="1" /></td></tr>
        <tr><td>开始时间</td><td><input type="text" name="dt1" value="<%= initdt1 %>" /></td></tr>
        <tr><td>结束时间</td><td><input type="text" name="dt2" value="<%= initdt2 %>" /></td></tr>
        <tr><td>出发地</td><td><asp:TextBox ID="txt_from1" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txt_from1" ErrorMessage="*" /></td></tr>
        <tr><td>目的地</td><td><asp:TextBox ID="txt_to1" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txt_to1" ErrorMessage="*" /></td></tr>
        <tr><td>返程出发地</td><td><asp:TextBox ID="txt_from2" runat="server" /></td></tr>
        <tr><td>返程目的地</td><td><asp:TextBox ID="txt_to2" runat="server" /></td></tr>
        <asp:PlaceHolder ID="ph_cartype" runat="server">
        <tr><td>用车类型</td><td><asp:RadioButtonList ID="rbl_usecartype" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Selected="True">市内</asp:ListItem>
            <asp:ListItem>市外</asp:ListItem>
        </asp:RadioButtonList></td></tr>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="ph_apply_select_car" runat="server" Visible="false">
        <tr><td>车辆</td><td><asp:DropDownList ID="ddl_car" runat="server" /></td></tr>
        </asp:PlaceHolder>
        <tr><td>联系人</td><td><asp:TextBox ID="txt_contactname" runat="server" /></td></tr>
        <tr><td>联系人部门</td><td><asp:TextBox ID="txt_contactdept" runat="server" /></td></tr>
        <tr><td>联系电话</td><td><asp:TextBox ID="txt_contacttel" runat="server" /></td></tr>
        <asp:PlaceHolder ID="ph_email" runat="server">
        <tr><td>联系人邮箱</td><td><asp:TextBox ID="txt_contactemail" runat="server" /></td></tr>
        </asp:PlaceHolder>
        <tr><td>特殊要求</td><td><asp:TextBox ID="txt_specialrequire" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>附件</td><td><input type="file" name="attach1" /><br /><input type="file" name="attach2" /></td></tr>
        <tr><td>一审</td><td><asp:DropDownList ID="ddl_audit1" runat="server">
            <asp:ListItem Value="">--请选择--</asp:ListItem>
            <asp:ListItem Value="0">无需审批</asp:ListItem>
        </asp:DropDownList>
            <asp:RequiredFieldValidator ID="rq1" runat="server" ControlToValidate="ddl_audit1" ErrorMessage="请选择一审人" /></td></tr>
        <tr><td>二审</td><td><asp:DropDownList ID="ddl_audit2" runat="server">
            <asp:ListItem Value="">--请选择--</asp:ListItem>
            <asp:ListItem Value="0">无需审批</asp:ListItem>
        </asp:DropDownList>
            <asp:RequiredFieldValidator ID="rv2" runat="server" ControlToValidate="ddl_audit2" ErrorMessage="请选择二审人" /></td></tr>
        <tr><td>派车</td><td><asp:DropDownList ID="ddl_audit3" runat="server" Enabled="false">
            <asp:ListItem Value="0">行政专员</asp:ListItem>
        </asp:DropDownList></td></tr>
    </table>
    <asp:Button ID="btn_submit" runat="server" Text="提交申请" OnClick="save_Click" />
    </form>
</body>
</html>
