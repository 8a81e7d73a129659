<%@ Page Title="Tổng hợp văn bản đến" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.KetXuatTongHopCYDARIO" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server" />
    <table>
        <tr><td>Năm</td><td><telerik:RadComboBox ID="rcbYear" runat="server" /></td>
            <td>Từ ngày</td><td><telerik:RadDatePicker ID="rdpTuNgay" runat="server" /></td>
            <td>Đến ngày</td><td><telerik:RadDatePicker ID="rdpDenNgay" runat="server" /></td></tr>
        <tr><td>Số đến</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td>
            <td>Số văn bản gốc</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td>
            <td>Thống kê theo</td><td>
                <telerik:RadComboBox ID="rcbThongKeTheo" runat="server">
                    <Items>
                        <telerik:RadComboBoxItem Text="Tất cả" Value="0" />
                        <telerik:RadComboBoxItem Text="Đang xử lý" Value="2" />
                        <telerik:RadComboBoxItem Text="Đã kết thúc" Value="3" />
                        <telerik:RadComboBoxItem Text="Vào sổ" Value="6" />
                        <telerik:RadComboBoxItem Text="Trình phê duyệt" Value="7" />
                    </Items>
                </telerik:RadComboBox></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td>
            <td>Phân loại</td><td><telerik:RadComboBox ID="rcbPhanLoai" runat="server" /></td>
            <td>Nơi gửi</td><td><telerik:RadAutoCompleteBox ID="racNoiGui" runat="server">
                <WebServiceSettings Path="KetXuatTongHopCYDARIO.aspx" Method="GetCoQuanGuiVB" />
            </telerik:RadAutoCompleteBox></td></tr>
        <tr><td>Người chỉ đạo</td><td><telerik:RadComboBox ID="rcbNguoiPheDuyet" runat="server" /></td>
            <td>Phòng xử lý</td><td><telerik:RadComboBox ID="rcbPhongXuLy" runat="server" /></td>
            <td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" /></td></tr>
    </table>
    <asp:LinkButton ID="btnSearch" runat="server" Text="Kết xuất" OnClick="btnSearch_Click1" />
    <rsweb:ReportViewer ID="rpvMain" runat="server" Width="100%" />
</asp:Content>
