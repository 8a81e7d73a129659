<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.ChangePasswordVPDTCuc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Cấu hình tài khoản trục liên thông</h3>
    <div class="info-box"><%= trangthaiHTML %></div>
    <asp:Panel ID="PanelLogin" runat="server" DefaultButton="btnSubmit">
        <table>
            <tr><td>Tài khoản</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
            <tr><td>Mật khẩu</td><td><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /></td></tr>
            <tr><td>Nhập lại mật khẩu</td><td><asp:TextBox ID="txtNewPasswordComfirm" runat="server" TextMode="Password" /></td></tr>
        </table>
        <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
        <asp:Button ID="btnSubmit" runat="server" Text="Lưu" OnClick="btnSubmit_Click" />
    </asp:Panel>
</asp:Content>
