<%@ WebHandler Language="C#" Class="FenraTo.Web.Whatsappfileup" %>
