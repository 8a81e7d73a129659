<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.PopupSorry" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Xin lỗi</h3>
    <p>Phiên làm việc đã hết hạn hoặc bạn không có quyền thực hiện thao tác này. Vui lòng đóng cửa sổ, tải lại trang và thực hiện lại.</p>
    <p><a href="#" onclick="var w = GetRadWindow(); if (w) w.close(); else location.href = '/Default.aspx'; return false;">Đóng</a></p>
</asp:Content>
