<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExecutePASMfile.aspx.cs" Inherits="FenraTo.Web.ExecutePASMjob" %>
