<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="simpleuploadfile.aspx.cs" Inherits="SimlpeUploadFile" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>上传附件</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
    <asp:FileUpload ID="f" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" />
    <asp:TextBox ID="TextBox1" runat="server" Visible="false" />
    </form>
</body>
</html>
