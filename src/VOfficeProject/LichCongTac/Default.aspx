<%@ Page Title="Lịch công tác của lãnh đạo" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="LichCongTac_Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Lịch công tác của lãnh đạo từ <asp:Label ID="lblTuNgay" runat="server" /> đến <asp:Label ID="lblDenNgay" runat="server" /></h3>
    <asp:HyperLink ID="hlQuanLyLichLamViec" runat="server" Visible="false" NavigateUrl="/LichCongTac/QuanLyLichLamViec.aspx" Text="Quản lý lịch làm việc" />
    <telerik:RadTabStrip ID="rtsLichTheoNgay" runat="server" OnTabClick="rtsLichTheoNgay_TabClick" />
    <%= LichDetailList %>
</asp:Content>
