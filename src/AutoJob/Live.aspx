<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Live.aspx.cs" Inherits="FenraTo.Web.AutoJob.Live" %>
