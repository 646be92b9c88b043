<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BenCharges.aspx.cs" Inherits="FenraTo.Web.AutoJob.BenCharges" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
