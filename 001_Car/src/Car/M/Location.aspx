<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Location.aspx.cs" Inherits="Car.m.Location" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>我的位置</title>
</head>
<body>
    <form runat="server">
    <p><a href="default.aspx">首页</a></p>
    <h3>我的位置</h3>
    <p><input type="button" value="上报当前位置" onclick="report()" /> <span id="msg"></span></p>
    <asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="adddate" HeaderText="时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:BoundField DataField="address" HeaderText="地址" />
            <asp:BoundField DataField="lat" HeaderText="纬度" />
            <asp:BoundField DataField="lng" HeaderText="经度" />
        </Columns>
    </asp:GridView>
    </form>
    <script>
    function report() {
        var msg = document.getElementById('msg');
        if (!navigator.geolocation) { msg.textContent = '无法获取位置'; return; }
        navigator.geolocation.getCurrentPosition(function (p) {
            var x = new XMLHttpRequest();
            x.open('POST', 'ajax/index.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { location.reload(); };
            x.send('lat=' + p.coords.latitude + '&lng=' + p.coords.longitude + '&address=');
        }, function () { msg.textContent = '无法获取位置'; });
    }
    </script>
</body>
</html>
