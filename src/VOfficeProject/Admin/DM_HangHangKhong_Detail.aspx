<%@ Page Title="DM_HangHangKhong_Detail" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_DM_HangHangKhong_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Tên hãng *</td><td><asp:TextBox ID="txTenHang" runat="server" /></td></tr>
        <tr><td>Hotline</td><td><asp:TextBox ID="txtHotLine" runat="server" /></td></tr>
        <tr><td>Điện thoại</td><td><asp:TextBox ID="txtDienThoai" runat="server" /></td></tr>
        <tr><td>Website</td><td><asp:TextBox ID="txtWebsite" runat="server" /></td></tr>
        <tr><td>Địa chỉ</td><td><asp:TextBox ID="txtDiaChi" runat="server" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtMoTa" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Thứ tự *</td><td><asp:TextBox ID="txtThuTu" runat="server" /></td></tr>
        <tr><td>Sử dụng</td><td><asp:CheckBox ID="cbTrangThai" runat="server" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
</asp:Content>
