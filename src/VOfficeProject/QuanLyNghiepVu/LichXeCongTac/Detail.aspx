<%@ Page Title="Đặt xe" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="QuanLyNghiepVu_LichXeCongTac_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Tiêu đề *</td><td><asp:TextBox ID="txtNoiDungHop" runat="server" /></td></tr>
        <tr><td>Từ ngày *</td><td><telerik:RadDatePicker ID="rdpBatDau" runat="server" /> <telerik:RadComboBox ID="rcbTuNgayGio" runat="server" /> giờ <telerik:RadComboBox ID="rcbTuNgayPhut" runat="server" /> phút</td></tr>
        <tr><td>Đến ngày *</td><td><telerik:RadDatePicker ID="rdpKetThuc" runat="server" /> <telerik:RadComboBox ID="rcbDenNgayGio" runat="server" /> giờ <telerik:RadComboBox ID="rcbDenNgayPhut" runat="server" /> phút</td></tr>
        <tr><td>Điểm đón *</td><td><asp:TextBox ID="txtDiemDon" runat="server" /></td></tr>
        <tr><td>Điểm đến *</td><td><asp:TextBox ID="txtDiemDen" runat="server" /></td></tr>
        <tr><td>Số người đi *</td><td><telerik:RadNumericTextBox ID="rntSoNguoiDi" runat="server" /></td></tr>
        <tr><td>Nội dung</td><td><asp:TextBox ID="txtMucDich" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Thành phần tham gia</td><td><asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" CheckBoxes="true" /></td></tr>
        <tr><td>Xe</td><td><telerik:RadComboBox ID="rcbXe" runat="server" Enabled="false" /></td></tr>
        <tr><td>Lái xe</td><td><telerik:RadComboBox ID="rcbLaiXe" runat="server" Enabled="false" /></td></tr>
        <tr><td>Kết quả</td><td><asp:TextBox ID="txtKetQua" runat="server" Enabled="false" /></td></tr>
        <tr><td>Trạng thái</td><td><telerik:RadComboBox ID="rcbTrangThai" runat="server" Enabled="false"><Items>
            <telerik:RadComboBoxItem Text="Chưa thực hiện" Value="0" /><telerik:RadComboBoxItem Text="Đang thực hiện" Value="1" />
            <telerik:RadComboBoxItem Text="Đặt xe thành công" Value="2" /><telerik:RadComboBoxItem Text="Đặt xe không thành công" Value="3" />
        </Items></telerik:RadComboBox></td></tr>
        <tr><td>Thông báo</td><td><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn" /> <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" /> <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
</asp:Content>
