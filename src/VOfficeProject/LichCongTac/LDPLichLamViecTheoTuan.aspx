<%@ Page Title="Lịch làm việc theo tuần" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="LichCongTac_LDPLichLamViecTheoTuan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Lịch làm việc của cán bộ theo tuần</h3>
    Phòng: <telerik:RadComboBox ID="rcbPhongBan" runat="server" Enabled="false" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongBan_SelectedIndexChanged" />
    <asp:LinkButton ID="btnTruoc" runat="server" Text="&laquo; Tuần trước" OnClick="btnTruoc_Click" />
    Từ <asp:Label ID="lblTuNgay" runat="server" /> đến <asp:Label ID="lblDenNgay" runat="server" />
    <asp:LinkButton ID="btnSau" runat="server" Text="Tuần sau &raquo;" OnClick="btnSau_Click" />
    <a href="#" onclick="window.open('/LichCongTac/LDPKetXuatLichTheoKhoangNgay.aspx?startDate=' + document.getElementById('<%= lblTuNgay.ClientID %>').innerText + '&endDate=' + document.getElementById('<%= lblDenNgay.ClientID %>').innerText + '&Phong=' + encodeURIComponent('<%= rcbPhongBan.SelectedItem == null ? "" : rcbPhongBan.SelectedItem.Text %>')); return false;">Kết xuất</a>
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><%= LichDetailList %></telerik:RadCodeBlock>
</asp:Content>
