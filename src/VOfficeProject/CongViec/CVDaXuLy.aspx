<%@ Page Title="Công việc đã xử lý" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="CongViec_CVDaXuLy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><h3>Công việc đã xử lý</h3></asp:Content>
