<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="JobSendEmail.aspx.cs" Inherits="FenraTo.Web.AutoJob.JobSendEmail" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
