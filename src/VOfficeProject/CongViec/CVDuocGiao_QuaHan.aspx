<%@ Page Title="Công việc được giao quá hạn" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="CongViec_CVDuocGiao_QuaHan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><h3>Công việc được giao quá hạn</h3></asp:Content>
