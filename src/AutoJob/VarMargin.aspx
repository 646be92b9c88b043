<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VarMargin.aspx.cs" Inherits="FenraTo.Web.AutoJob.VarMargin" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
