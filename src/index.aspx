<%@ Page Language="C#" AutoEventWireup="true" CodeFile="index.aspx.cs" Inherits="index" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbl_msg" runat="server" />
        <p>User name <asp:TextBox ID="txt_username" runat="server" /></p>
        <p>Password <asp:TextBox ID="txt_password" runat="server" TextMode="Password" /></p>
        <asp:Button ID="btn_signin" runat="server" Text="Sign in" OnClick="btn_signin_Click" />
    </form>
</body>
</html>
