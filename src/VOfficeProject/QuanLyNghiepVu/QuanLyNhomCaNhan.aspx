<%@ Page Title="Quản lý nhóm cá nhân" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="QuanLyNghiepVu_QuanLyNhomCaNhan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><h3>Quản lý nhóm cá nhân</h3></asp:Content>
