<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="car_insure_nj.aspx.cs" Inherits="Car.Car.ajax.car_insure_nj" %>
