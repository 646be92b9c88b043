<%@ WebHandler Language="C#" Class="FenraTo.Web.Handler.ImportHairCut" %>
