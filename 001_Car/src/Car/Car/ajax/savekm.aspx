<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="savekm.aspx.cs" Inherits="Car.Car.ajax.savekm" %>
