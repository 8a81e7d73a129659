<%@ Page Title="DM_LinhVuc_Edit" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_DM_LinhVuc_Edit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Mã *</td><td><asp:TextBox ID="txtMa" runat="server" /></td></tr>
        <tr><td>Tên *</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtMoTa" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Thứ tự *</td><td><asp:TextBox ID="txtThuTu" runat="server" /></td></tr>
        <tr><td>Sử dụng</td><td><asp:CheckBox ID="cbTrangThai" runat="server" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
</asp:Content>
