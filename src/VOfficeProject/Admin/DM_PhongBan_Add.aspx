<%@ Page Title="DM_PhongBan_Add" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_DM_PhongBan_Add" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Mã *</td><td><asp:TextBox ID="txtMa" runat="server" /></td></tr>
        <tr><td>Tên *</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>Phòng ban cha</td><td><telerik:RadComboBox ID="rcbPhongBanCha" runat="server" OnSelectedIndexChanged="rcbPhongBanCha_SelectedIndexChanged" AutoPostBack="true"></telerik:RadComboBox></td></tr>
        <tr><td>Trưởng phòng</td><td><telerik:RadComboBox ID="rcbTruongPhong" runat="server"></telerik:RadComboBox></td></tr>
        <tr><td>Ưu tiên ký văn bản đi</td><td><telerik:RadComboBox ID="rcbUuTienKyVBDi" runat="server"></telerik:RadComboBox></td></tr>
        <tr><td>Điện thoại</td><td><asp:TextBox ID="txtDienThoai" runat="server" /></td></tr>
        <tr><td>Fax</td><td><asp:TextBox ID="txtFax" runat="server" /></td></tr>
        <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
        <tr><td>Website</td><td><asp:TextBox ID="txtWebsite" runat="server" /></td></tr>
        <tr><td>Thứ tự *</td><td><asp:TextBox ID="txtThuTu" runat="server" /></td></tr>
        <tr><td>Sử dụng</td><td><asp:CheckBox ID="cbTrangThai" runat="server" /></td></tr>
        <tr><td>Đảng</td><td><asp:CheckBox ID="cbIsDang" runat="server" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
</asp:Content>
