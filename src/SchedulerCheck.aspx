<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SchedulerCheck.aspx.cs" Inherits="FenraTo.Web.SchedulerCheck" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        <asp:DropDownList ID="OptName" runat="server">
            <asp:ListItem>Web Call</asp:ListItem>
            <asp:ListItem>File Upload</asp:ListItem>
            <asp:ListItem>Date_26_09_2022</asp:ListItem>
            <asp:ListItem>Export Table</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="Username" runat="server" />
        <asp:TextBox ID="Password" runat="server" />
        <asp:TextBox ID="Datastr" runat="server" />
        <asp:TextBox ID="Firmnumber" runat="server" />
        <asp:TextBox ID="Finyear" runat="server" />
        <asp:TextBox ID="CDSLFirmNo" runat="server" />
        <asp:TextBox ID="TextBox2" runat="server" />
        <asp:Button ID="Submit" runat="server" Text="Submit" OnClick="Submit_Click" />
    </form>
</body>
</html>
