<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SpanSplit.aspx.cs" Inherits="FenraTo.Web.AutoJob.SpanSplit" %>
