<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="chk_status.aspx.cs" Inherits="Car.m.ajax.chk_status" %>
