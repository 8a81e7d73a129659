<%@ Page Title="Tổng hợp công việc" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="CongViec_CVTongHop" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><h3>Tổng hợp công việc</h3></asp:Content>
