<%@ Page Title="Yêu cầu chỉnh sửa" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.VBYeuCauChinhSua" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"></asp:Content>
