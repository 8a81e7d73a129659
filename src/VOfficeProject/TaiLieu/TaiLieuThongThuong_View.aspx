<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.TaiLieuThongThuong_View" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server" />
