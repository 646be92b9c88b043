<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExecuteAutoMail.aspx.cs" Inherits="FenraTo.Web.AutoJob.ExecuteAutoMail" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
    </form>
</body>
</html>
