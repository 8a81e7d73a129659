<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="QuanLyNghiepVu_DanhBaNhanVien_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Tài khoản (*)</td><td><asp:TextBox ID="txtTenTaiKhoan" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Họ và tên (*)</td><td><asp:TextBox ID="txtTenNguoiDung" runat="server" /></td></tr>
        <tr><td>Họ đệm</td><td><asp:TextBox ID="txtHoDem" runat="server" /> Tên <asp:TextBox ID="txtTen" runat="server" /></td></tr>
        <tr><td>Mật khẩu mới</td><td><asp:TextBox ID="txtPasword" runat="server" TextMode="Password" /> Nhập lại <asp:TextBox ID="txtPassword2" runat="server" TextMode="Password" /></td></tr>
        <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
        <tr><td>Điện thoại</td><td><asp:TextBox ID="txtDT" runat="server" /></td></tr>
        <tr><td>Địa chỉ</td><td><asp:TextBox ID="txtDiaChi" runat="server" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtMoTa" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbIsActive" runat="server" Text="Hoạt động" />
            <asp:CheckBox ID="cbIsPersonal" runat="server" Text="Cá nhân" />
            <asp:CheckBox ID="cbIsUnit" runat="server" Text="Đơn vị trực thuộc" /></td></tr>
        <tr><td>Chức vụ</td><td><telerik:RadListBox ID="rlChucVu" runat="server" CheckBoxes="true" DataTextField="TenChucVu" DataValueField="Id" OnItemDataBound="rlChucVu_ItemDataBound" /></td></tr>
        <tr><td>Phòng ban</td><td><telerik:RadListBox ID="rlPhongBan" runat="server" CheckBoxes="true" DataTextField="TenPhongBan" DataValueField="Id" OnItemDataBound="rlPhongBan_ItemDataBound" /></td></tr>
        <tr><td>Đơn vị trực thuộc</td><td><telerik:RadListBox ID="rlDVTrucThuoc" runat="server" CheckBoxes="true" DataTextField="TenCoQuanDonVi" DataValueField="Id" OnItemDataBound="rlDVTrucThuoc_ItemDataBound" /></td></tr>
    </table>
    <div><asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" /></div>
</asp:Content>
