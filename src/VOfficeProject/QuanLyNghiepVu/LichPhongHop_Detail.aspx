<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="QuanLyNghiepVu_LichPhongHop_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Nội dung cuộc họp (*)</td><td><asp:TextBox ID="txtNoiDungHop" runat="server" TextMode="MultiLine" Width="400px" /></td></tr>
        <tr><td>Bắt đầu (*)</td><td><telerik:RadDatePicker ID="rdpBatDau" runat="server" />
            <telerik:RadComboBox ID="rcbTuNgayGio" runat="server" /> giờ <telerik:RadComboBox ID="rcbTuNgayPhut" runat="server" /> phút</td></tr>
        <tr><td>Kết thúc (*)</td><td><telerik:RadDatePicker ID="rdpKetThuc" runat="server" />
            <telerik:RadComboBox ID="rcbDenNgayGio" runat="server" /> giờ <telerik:RadComboBox ID="rcbDenNgayPhut" runat="server" /> phút</td></tr>
        <tr><td>Chủ trì</td><td><telerik:RadComboBox ID="rcbChuTri" runat="server" AllowCustomText="true" /></td></tr>
        <tr><td>Phòng họp (*)</td><td><telerik:RadComboBox ID="rcbPhongHop" runat="server" /></td></tr>
        <tr><td>Chuẩn bị</td><td><asp:CheckBox ID="cbMayChieu" runat="server" Text="Máy chiếu" />
            <asp:CheckBox ID="cbHNTT" runat="server" Text="Hội nghị trực tuyến" />
            <asp:CheckBox ID="cbITepKhach" runat="server" Text="Tiếp khách" /></td></tr>
        <tr><td>Trạng thái</td><td><telerik:RadComboBox ID="rcbTrangThai" runat="server">
            <Items>
                <telerik:RadComboBoxItem Text="Chờ duyệt" Value="0" Selected="true" />
                <telerik:RadComboBoxItem Text="Không duyệt" Value="1" />
                <telerik:RadComboBoxItem Text="Đã duyệt" Value="2" />
            </Items>
        </telerik:RadComboBox></td></tr>
        <tr><td>Ghi chú</td><td><asp:TextBox ID="txtGhiChu" runat="server" TextMode="MultiLine" Width="400px" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn nội bộ" Checked="true" Enabled="false" />
            <asp:CheckBox ID="rcbSMS" runat="server" Text="Gửi SMS" />
            <asp:CheckBox ID="rcbEmail" runat="server" Text="Gửi email" /></td></tr>
        <tr><td>Thành phần tham gia</td><td>
            <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" CheckBoxes="true" /></td></tr>
    </table>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <div><asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" /></div>
</asp:Content>
