<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ScripMaster.aspx.cs" Inherits="FenraTo.Web.AutoJob.ScripMaster" %>
