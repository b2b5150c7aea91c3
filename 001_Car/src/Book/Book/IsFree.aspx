<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="IsFree.aspx.cs" Inherits="Book.Book.IsFree" %>
