<%@ Page Title="Công việc cá nhân" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="CongViec_CVCaNhan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><h3>Công việc cá nhân</h3></asp:Content>
