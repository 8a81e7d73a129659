<%@ Page Title="Kết xuất tổng hợp văn bản đi" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBDi_KetXuatTongHop" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Kết xuất tổng hợp văn bản đi</h3>
    <table>
        <tr><td>Năm</td><td><telerik:RadComboBox ID="rcbYear" runat="server" /></td>
            <td>Số văn bản</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td></tr>
        <tr><td>Từ ngày</td><td><telerik:RadDatePicker ID="rdpTuNgay" runat="server" /></td>
            <td>Đến ngày</td><td><telerik:RadDatePicker ID="rdpDenNgay" runat="server" /></td></tr>
        <tr><td>Trạng thái</td><td>
            <telerik:RadComboBox ID="rcbThongKeTheo" runat="server">
                <Items>
                    <telerik:RadComboBoxItem Text="Tất cả" Value="0" />
                    <telerik:RadComboBoxItem Text="Trình lãnh đạo phòng" Value="1" />
                    <telerik:RadComboBoxItem Text="Đã phản hồi" Value="2" />
                    <telerik:RadComboBoxItem Text="Đã ký" Value="3" />
                    <telerik:RadComboBoxItem Text="Đã phát hành" Value="4" />
                    <telerik:RadComboBoxItem Text="Chờ ký" Value="5" />
                    <telerik:RadComboBoxItem Text="Trả lại" Value="99" />
                </Items>
            </telerik:RadComboBox></td>
            <td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Phòng soạn thảo</td><td><telerik:RadComboBox ID="rcbPhongXuLy" runat="server" /></td>
            <td>Người ký (tài khoản)</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" /></td>
            <td>Trả lời văn bản đến</td><td><asp:TextBox ID="txtTraLoiCongVan" runat="server" /></td></tr>
    </table>
    <asp:LinkButton ID="btnSearch" runat="server" Text="Kết xuất" OnClick="btnSearch_Click1" />
    <rsweb:ReportViewer ID="rpvMain" runat="server" Width="100%" />
</asp:Content>
