<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_search_status.aspx.cs" Inherits="Car.m.SearchStatus" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>空闲查询</title>
</head>
<body>
    <form runat="server">
    <p><a href="default.aspx">首页</a></p>
    <h3>车辆/司机空闲查询</h3>
    <p>开始 <input type="text" id="dt1" value="<%= initdt1 %>" /></p>
    <p>结束 <input type="text" id="dt2" value="<%= initdt2 %>" /></p>
    <p><select id="types"><option value="car">车辆</option><option value="driver">司机</option></select>
    <input type="button" value="查询" onclick="chk()" /></p>
    <table border="1" cellspacing="0" cellpadding="3"><tbody id="result"></tbody></table>
    </form>
    <script>
    function chk() {
        var q = 'types=' + document.getElementById('types').value
            + '&dt1=' + encodeURIComponent(document.getElementById('dt1').value)
            + '&dt2=' + encodeURIComponent(document.getElementById('dt2').value);
        var x = new XMLHttpRequest();
        x.open('GET', 'ajax/chk_status.aspx?' + q);
        x.onload = function () {
            var items = JSON.parse(x.responseText), t = document.getElementById('result');
            t.innerHTML = '';
            for (var i = 0; i < items.length; i++) {
                var r = t.insertRow(-1);
                r.insertCell(0).textContent = items[i].name;
                r.insertCell(1).textContent = items[i].status;
            }
            if (!items.length) t.insertRow(-1).insertCell(0).textContent = '没有记录';
        };
        x.send();
    }
    </script>
</body>
</html>
