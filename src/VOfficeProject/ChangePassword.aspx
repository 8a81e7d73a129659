<%@ Page Title="Đổi mật khẩu" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="ChangePassword" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Đổi mật khẩu</h3>
    <p>Mật khẩu hiện tại: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
    <p>Mật khẩu mới: <asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /></p>
    <p>Nhập lại mật khẩu mới: <asp:TextBox ID="txtNewPasswordComfirm" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="btnSubmit" runat="server" Text="Đổi mật khẩu" OnClick="btnSubmit_Click" /></p>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
</asp:Content>
