<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Address.aspx.cs" Inherits="Car.map.Address" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>地址查询</title>
    <script type="text/javascript" src="https://api.map.baidu.com/api?v=2.0&amp;ak=<%= HttpUtility.UrlEncode(CarHelper.ApiKey) %>"></script>
</head>
<body>
<form runat="server">
<p><a href="company.aspx">公司位置</a> | <a href="Address.aspx">地址查询</a> | <a href="Realtime_Road.aspx">实时路况</a></p>
<h3>地址查询</h3>
<p>公司位置：纬度 <span id="lat"><%= lat %></span>，经度 <span id="lng"><%= lng %></span>，缩放级别 <span id="zoom"><%= zoom %></span></p>
<p>地址：<input type="text" id="addr" style="width:300px" /> <input type="button" value="查找" onclick="return window.findaddr ? findaddr() : false;" /></p>
<div id="map" style="width:100%;height:500px;border:1px solid #ccc"></div>
</form>
<script type="text/javascript">
    var lat = parseFloat('<%= lat %>'), lng = parseFloat('<%= lng %>'), zoom = parseInt('<%= zoom %>', 10);
    if (window.BMap) {
        var map = new BMap.Map('map');
        var point = new BMap.Point(lng, lat);
        map.centerAndZoom(point, zoom);
        map.enableScrollWheelZoom();
        map.addControl(new BMap.NavigationControl());
        map.addOverlay(new BMap.Marker(point));
        var search = new BMap.LocalSearch(map, { renderOptions: { map: map } });
        window.findaddr = function () { search.search(document.getElementById('addr').value); return false; };
    } else {
        document.getElementById('map').innerHTML = '地图服务无法访问';
    }
</script>
</body>
</html>
