<%@ Page Title="DM_CoQuanNhanVB_Edit" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_DM_CoQuanNhanVB_Edit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Mã *</td><td><asp:TextBox ID="txtMa" runat="server" /></td></tr>
        <tr><td>Tên *</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>Tỉnh thành</td><td><telerik:RadComboBox ID="rcbTinhThanh" runat="server"></telerik:RadComboBox></td></tr>
        <tr><td>Đơn vị cha</td><td><telerik:RadComboBox ID="rcbDonViCha" runat="server" OnDataBound="rcbDonViCha_DataBound"></telerik:RadComboBox></td></tr>
        <tr><td>Điện thoại</td><td><asp:TextBox ID="txtDienThoai" runat="server" /></td></tr>
        <tr><td>Fax</td><td><asp:TextBox ID="txtFax" runat="server" /></td></tr>
        <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
        <tr><td>Website</td><td><asp:TextBox ID="txtWebsite" runat="server" /></td></tr>
        <tr><td>Người liên hệ *</td><td><asp:TextBox ID="txtTenNguoiLienHe" runat="server" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtMoTa" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Thứ tự *</td><td><asp:TextBox ID="txtThuTu" runat="server" /></td></tr>
        <tr><td>Sử dụng</td><td><asp:CheckBox ID="cbTrangThai" runat="server" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
</asp:Content>
