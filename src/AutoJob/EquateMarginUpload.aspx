<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EquateMarginUpload.aspx.cs" Inherits="FenraTo.Web.AutoJob.EquateMarginUpload" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
