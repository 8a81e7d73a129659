<%@ Page Title="Users_Edit" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_Users_Edit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Tài khoản *</td><td><asp:TextBox ID="txtTenTaiKhoan" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Họ và tên *</td><td><asp:TextBox ID="txtTenNguoiDung" runat="server" /></td></tr>
        <tr><td>Họ đệm</td><td><asp:TextBox ID="txtHoDem" runat="server" /></td></tr>
        <tr><td>Tên</td><td><asp:TextBox ID="txtTen" runat="server" /></td></tr>
        <tr><td>Mật khẩu *</td><td><asp:TextBox ID="txtPasword" runat="server" TextMode="Password" /></td></tr>
        <tr><td>Nhập lại mật khẩu *</td><td><asp:TextBox ID="txtPassword2" runat="server" TextMode="Password" /></td></tr>
        <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
        <tr><td>Điện thoại</td><td><asp:TextBox ID="txtDT" runat="server" /></td></tr>
        <tr><td>Địa chỉ</td><td><asp:TextBox ID="txtDiaChi" runat="server" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtMoTa" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Thứ tự *</td><td><asp:TextBox ID="txtThuTu" runat="server" /></td></tr>
        <tr><td>Ngày sinh</td><td><telerik:RadDatePicker ID="rdpSinhNhat" runat="server" /></td></tr>
        <tr><td>Hoạt động</td><td><asp:CheckBox ID="cbIsActive" runat="server" /></td></tr>
        <tr><td>Cá nhân</td><td><asp:CheckBox ID="cbIsPersonal" runat="server" /></td></tr>
        <tr><td>Tài khoản đơn vị</td><td><asp:CheckBox ID="cbIsUnit" runat="server" /></td></tr>
        <tr><td>Chức vụ</td><td><telerik:RadListBox ID="rlChucVu" runat="server" CheckBoxes="true" DataValueField="Id" DataKeyField="Id" DataTextField="TenChucVu" OnItemDataBound="rlChucVu_ItemDataBound" /></td></tr>
        <tr><td>Phòng ban</td><td><telerik:RadListBox ID="rlPhongBan" runat="server" CheckBoxes="true" DataValueField="Id" DataKeyField="Id" DataTextField="TenPhongBan" OnItemDataBound="rlPhongBan_ItemDataBound" /></td></tr>
        <tr><td>Đơn vị trực thuộc</td><td><telerik:RadListBox ID="rlDVTrucThuoc" runat="server" CheckBoxes="true" DataValueField="Id" DataKeyField="Id" DataTextField="TenCoQuanDonVi" OnItemDataBound="rlDVTrucThuoc_ItemDataBound" /></td></tr>
        <tr><td>Bị khóa</td><td><asp:CheckBox ID="cbIsLock" runat="server" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
</asp:Content>
