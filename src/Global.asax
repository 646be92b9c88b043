<%@ Application Codebehind="Global.asax.cs" Inherits="FenraTo.Web.Global" Language="C#" %>
