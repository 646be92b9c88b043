<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GalvetroApi.aspx.cs" Inherits="FenraTo.Web.AutoJob.GalvetroApi" %>
