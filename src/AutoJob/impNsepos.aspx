<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="impNsepos.aspx.cs" Inherits="FenraTo.Web.AutoJob.impNsepos" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
