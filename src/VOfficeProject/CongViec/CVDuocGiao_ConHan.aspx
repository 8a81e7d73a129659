<%@ Page Title="Công việc được giao còn hạn" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="CongViec_CVDuocGiao_ConHan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><h3>Công việc được giao còn hạn</h3></asp:Content>
