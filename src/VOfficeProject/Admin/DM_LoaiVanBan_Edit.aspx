<%@ Page Title="DM_LoaiVanBan_Edit" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_DM_LoaiVanBan_Edit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Mã *</td><td><asp:TextBox ID="txtMa" runat="server" /></td></tr>
        <tr><td>Tên *</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>Mô tả</td><td><telerik:RadComboBox ID="rcbMoTa" runat="server"><Items><telerik:RadComboBoxItem Text="Chính quyền" Value="Chính quyền" /><telerik:RadComboBoxItem Text="Đảng" Value="Đảng" /></Items></telerik:RadComboBox></td></tr>
        <tr><td>Kiểu loại văn bản</td><td><telerik:RadComboBox ID="rcbLieuLoaiVB" runat="server"><Items><telerik:RadComboBoxItem Text="Loại văn bản đến" Value="Loại văn bản đến" /><telerik:RadComboBoxItem Text="Loại văn bản đi" Value="Loại văn bản đi" /><telerik:RadComboBoxItem Text="Loại tài liệu tham khảo" Value="Loại tài liệu tham khảo" /></Items></telerik:RadComboBox></td></tr>
        <tr><td>Thứ tự *</td><td><asp:TextBox ID="txtThuTu" runat="server" /></td></tr>
        <tr><td>Sử dụng</td><td><asp:CheckBox ID="cbTrangThai" runat="server" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
</asp:Content>
