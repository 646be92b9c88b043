<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SydaliaJavellianJob.aspx.cs" Inherits="FenraTo.Web.SydaliaJavellianJob" %>
