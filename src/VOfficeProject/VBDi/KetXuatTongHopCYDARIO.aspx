<%@ Page Title="Tổng hợp văn bản đi" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.KetXuatTongHopCYDARIO" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Năm:</td><td><telerik:RadComboBox ID="rcbYear" runat="server" /></td>
            <td>Từ ngày:</td><td><telerik:RadDatePicker ID="rdpTuNgay" runat="server" /></td>
            <td>Đến ngày:</td><td><telerik:RadDatePicker ID="rdpDenNgay" runat="server" /></td></tr>
        <tr><td>Số văn bản:</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td>
            <td>Trạng thái:</td><td><telerik:RadComboBox ID="rcbThongKeTheo" runat="server"><Items>
                <telerik:RadComboBoxItem Text="Tất cả" Value="0" /><telerik:RadComboBoxItem Text="Đã phát hành" Value="4" /><telerik:RadComboBoxItem Text="Lưu nháp" Value="98" /></Items></telerik:RadComboBox></td>
            <td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Phòng ban hành:</td><td><telerik:RadComboBox ID="rcbPhongXuLy" runat="server" /></td>
            <td>Người ký:</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td>
            <td>Trích yếu:</td><td><asp:TextBox ID="txtTrichYeu" runat="server" /></td></tr>
        <tr><td>Trả lời văn bản:</td><td><asp:TextBox ID="txtTraLoiCongVan" runat="server" /></td>
            <td colspan="4"><asp:LinkButton ID="btnSearch" runat="server" OnClick="btnSearch_Click1">Kết xuất</asp:LinkButton></td></tr>
    </table>
    <rsweb:ReportViewer ID="rpvMain" runat="server" Width="100%" />
</asp:Content>
