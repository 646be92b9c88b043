<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SpanInterestCal.aspx.cs" Inherits="FenraTo.Web.AutoJob.SpanInterestCal" %>
