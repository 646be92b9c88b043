<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CollateralDematDetails.aspx.cs" Inherits="FenraTo.Web.AutoJob.CollateralDematDetails" %>
