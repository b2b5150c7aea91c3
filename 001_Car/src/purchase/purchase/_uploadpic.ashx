<%@ WebHandler Language="C#" Class="purchase.purchase._uploadpic" %>
