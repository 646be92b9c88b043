<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExecuteIequate.aspx.cs" Inherits="FenraTo.Web.ExecuteIequate" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
