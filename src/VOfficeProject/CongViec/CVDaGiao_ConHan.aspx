<%@ Page Title="Công việc đã giao còn hạn" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="CongViec_CVDaGiao_ConHan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><h3>Công việc đã giao còn hạn</h3></asp:Content>
