<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_DM_XeDiCongTac_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Mã (*)</td><td><asp:TextBox ID="txtMa" runat="server" /></td></tr>
        <tr><td>Tên xe (*)</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtMoTa" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Thứ tự (*)</td><td><asp:TextBox ID="txtThuTu" runat="server" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbTrangThai" runat="server" Text="Sử dụng" /></td></tr>
    </table>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <div><asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" /></div>
</asp:Content>
