<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExecuteONOFFJob.aspx.cs" Inherits="FenraTo.Web.ExecuteONOFFJob" %>
