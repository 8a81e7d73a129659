<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.SignIn" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Đăng nhập</title>
</head>
<body>
    <form id="form1" runat="server" defaultbutton="btnSignIn">
        <h2>Văn phòng điện tử</h2>
        <p>Tên đăng nhập: <asp:TextBox ID="txtUserName" runat="server" /></p>
        <p>Mật khẩu: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="btnSignIn" runat="server" Text="Đăng nhập" OnClick="btnSignIn_Click" /></p>
        <p><asp:Label ID="lblMessage" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
