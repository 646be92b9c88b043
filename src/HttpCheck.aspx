<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HttpCheck.aspx.cs" Inherits="FenraTo.Web.HttpCheck" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="proxyip" runat="server" />
        <asp:TextBox ID="proxyport" runat="server" />
        <asp:TextBox ID="ApiUrl" runat="server" />
        <asp:TextBox ID="ZipFile" runat="server" />
        <asp:Button ID="Submit" runat="server" Text="Submit" OnClick="Submit_Click" />
    </form>
</body>
</html>
