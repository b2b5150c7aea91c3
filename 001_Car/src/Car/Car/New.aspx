<%@ Page Title="申请用车" Language="C#" MasterPageFile="body.Master" AutoEventWireup="true" CodeBehind="New.aspx.cs" Inherits="Car.Car.New" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        // 选车（可不选）：把所选车辆和司机写入隐藏字段
        function ischkCar() {
            var list = document.getElementsByName('sel_car');
            for (var i = 0; i < list.length; i++) {
                if (list[i].checked) {
                    var r = list[i];
                    document.getElementById('__carid').value = r.value;
                    document.getElementById('__carname').value = r.getAttribute('data-carname');
                    document.getElementById('__duid').value = r.getAttribute('data-duid');
                    document.getElementById('__dusername').value = r.getAttribute('data-dusername');
                    document.getElementById('__dtel').value = r.getAttribute('data-dtel');
                }
            }
            return true;
        }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>申请用车</h3>
    <asp:HiddenField ID="hf_myemail" runat="server" />
    <table border="1" cellspacing="0" cellpadding="4" style="border-collapse:collapse;">
        <tr>
            <td>申请部门</td>
            <td><asp:TextBox ID="txt_udept" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_udept" ErrorMessage="*" ForeColor="Red"></asp:RequiredFieldValidator></td>
            <td>申请人</td>
            <td><asp:TextBox ID="txt_udisplayname" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_udisplayname" ErrorMessage="*" ForeColor="Red"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td>联系电话</td>
            <td><asp:TextBox ID="txt_utel" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txt_utel" ErrorMessage="*" ForeColor="Red"></asp:RequiredFieldValidator></td>
            <td>乘车人数</td>
            <td><asp:TextBox ID="txt_num" runat="server" Width="60"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txt_num" ErrorMessage="*" ForeColor="Red"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td>用车事由</td>
            <td colspan="3"><asp:TextBox ID="txt_reason" runat="server" Width="400"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_reason" ErrorMessage="*" ForeColor="Red"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td>开始时间</td>
            <td><asp:TextBox ID="txt_startdate" runat="server" Width="90"></asp:TextBox>
                <asp:DropDownList ID="ddl_starttime" runat="server"></asp:DropDownList></td>
            <td>结束时间</td>
            <td><asp:TextBox ID="txt_enddate" runat="server" Width="90" placeholder="yyyy-MM-dd"></asp:TextBox>
                <asp:DropDownList ID="ddl_endtime" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td>去时 出发地</td>
            <td><asp:TextBox ID="txt_from1" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txt_from1" ErrorMessage="*" ForeColor="Red"></asp:RequiredFieldValidator></td>
            <td>目的地</td>
            <td><asp:TextBox ID="txt_to1" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txt_to1" ErrorMessage="*" ForeColor="Red"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td>去时途径</td>
            <td colspan="3"><asp:TextBox ID="txt_address1" runat="server"></asp:TextBox>
                <asp:TextBox ID="txt_address2" runat="server"></asp:TextBox>
                <asp:TextBox ID="txt_address3" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td>回时 出发地</td>
            <td><asp:TextBox ID="txt_from2" runat="server"></asp:TextBox></td>
            <td>返回地</td>
            <td><asp:TextBox ID="txt_to2" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td>回时途径</td>
            <td colspan="3"><asp:TextBox ID="txt_address4" runat="server"></asp:TextBox>
                <asp:TextBox ID="txt_address5" runat="server"></asp:TextBox>
                <asp:TextBox ID="txt_address6" runat="server"></asp:TextBox></td>
        </tr>
        <asp:PlaceHolder ID="pl_cartype" runat="server">
        <tr>
            <td>用车类型</td>
            <td colspan="3"><asp:RadioButtonList ID="rbl_usecartype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Selected="True">市内用车</asp:ListItem>
                <asp:ListItem>市外用车</asp:ListItem>
                <asp:ListItem>接送机</asp:ListItem>
            </asp:RadioButtonList></td>
        </tr>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="ph_apply_select_car" runat="server">
        <tr>
            <td>选择车辆</td>
            <td colspan="3">
                <label><input type="radio" name="sel_car" value="0" checked="checked" data-carname="" data-duid="0" data-dusername="" data-dtel="" />不指定，由行政派车</label><br />
                <asp:Repeater ID="rpt_car" runat="server">
                    <ItemTemplate>
                        <label><input type="radio" name="sel_car" value="<%# Eval("id") %>"
                            data-carname="<%# HttpUtility.HtmlAttributeEncode(Eval("carname") + "(" + Eval("carnum") + ")") %>"
                            data-duid="<%# Eval("uid") == DBNull.Value ? "0" : Eval("uid") %>"
                            data-dusername="<%# HttpUtility.HtmlAttributeEncode(Eval("displayname").ToString()) %>"
                            data-dtel="<%# HttpUtility.HtmlAttributeEncode(Eval("Tel").ToString()) %>" />
                            <%# HttpUtility.HtmlEncode(Eval("carname")) %> <%# HttpUtility.HtmlEncode(Eval("carnum")) %>
                            <%# HttpUtility.HtmlEncode(Eval("color")) %> <%# HttpUtility.HtmlEncode(Eval("num")) %>座
                            司机：<%# HttpUtility.HtmlEncode(Eval("displayname")) %> <%# HttpUtility.HtmlEncode(Eval("Tel")) %></label><br />
                    </ItemTemplate>
                </asp:Repeater>
            </td>
        </tr>
        </asp:PlaceHolder>
        <tr>
            <td>用车人</td>
            <td><asp:TextBox ID="txt_contactname" runat="server"></asp:TextBox></td>
            <td>用车部门</td>
            <td><asp:TextBox ID="txt_contactdept" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td>用车人电话</td>
            <td><asp:TextBox ID="txt_contacttel" runat="server"></asp:TextBox></td>
            <td>抄送邮件</td>
            <td><asp:TextBox ID="txt_contactemail" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td>其它要求</td>
            <td colspan="3"><asp:TextBox ID="txt_specialrequire" runat="server" TextMode="MultiLine" Rows="3" Columns="50"></asp:TextBox></td>
        </tr>
        <tr>
            <td>一级审批人</td>
            <td><asp:DropDownList ID="ddl_audit1" runat="server">
                    <asp:ListItem Value="">--请选择--</asp:ListItem>
                    <asp:ListItem Value="0">无需审批</asp:ListItem>
                </asp:DropDownList>
                <asp:RequiredFieldValidator ID="rq1" runat="server" ControlToValidate="ddl_audit1" ErrorMessage="请选择" ForeColor="Red"></asp:RequiredFieldValidator></td>
            <td>二级审批人</td>
            <td><asp:DropDownList ID="ddl_audit2" runat="server">
                    <asp:ListItem Value="">--请选择--</asp:ListItem>
                    <asp:ListItem Value="0">无需审批</asp:ListItem>
                </asp:DropDownList>
                <asp:RequiredFieldValidator ID="rv2" runat="server" ControlToValidate="ddl_audit2" ErrorMessage="请选择" ForeColor="Red"></asp:RequiredFieldValidator></td>
        </tr>
        <tr>
            <td>派车</td>
            <td colspan="3"><asp:DropDownList ID="ddl_audit3" runat="server" Enabled="false">
                    <asp:ListItem Value="0">行政专员</asp:ListItem>
                </asp:DropDownList></td>
        </tr>
    </table>
    <asp:PlaceHolder ID="ph_apply_select_car2" runat="server">
        <input type="hidden" name="__carid" id="__carid" value="0" />
        <input type="hidden" name="__carname" id="__carname" value="" />
        <input type="hidden" name="__duid" id="__duid" value="0" />
        <input type="hidden" name="__dusername" id="__dusername" value="" />
        <input type="hidden" name="__dtel" id="__dtel" value="" />
    </asp:PlaceHolder>
    <p><asp:Button ID="save" runat="server" Text="提交申请" OnClick="save_Click" /></p>
</asp:Content>
