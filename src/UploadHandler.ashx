<%@ WebHandler Language="C#" Class="FenraTo.Web.UploadHandler" %>
