<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeChange.aspx.cs" Inherits="FenraTo.Web.AutoJob.CodeChange" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
