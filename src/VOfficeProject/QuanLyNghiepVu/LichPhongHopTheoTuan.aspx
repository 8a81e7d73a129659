<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="QuanLyNghiepVu_LichPhongHopTheoTuan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        <asp:LinkButton ID="btnTruoc" runat="server" Text="&laquo; Tuần trước" OnClick="btnTruoc_Click" />
        Từ ngày <asp:Label ID="lblTuNgay" runat="server" /> đến ngày <asp:Label ID="lblDenNgay" runat="server" />
        <asp:LinkButton ID="btnSau" runat="server" Text="Tuần sau &raquo;" OnClick="btnSau_Click" />
    </div>
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><%= LichDetailList %></telerik:RadCodeBlock>
</asp:Content>
