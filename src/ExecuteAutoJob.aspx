<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExecuteAutoJob.aspx.cs" Inherits="FenraTo.Web.ExecuteAutoJob" %>
