<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExecutePSGLfile.aspx.cs" Inherits="FenraTo.Web.ExecutePSGLJob" %>
