<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BrokerageSlabChange.aspx.cs" Inherits="FenraTo.Web.AutoJob.BrokerageSlabChange" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
