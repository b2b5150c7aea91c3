<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="car_kf.aspx.cs" Inherits="Car.Car.ajax.car_kf" %>
