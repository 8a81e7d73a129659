<%@ Page Title="Roles_Detail" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_Roles_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Tên *</td><td><asp:TextBox ID="txtName" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtDesciption" runat="server" ReadOnly="true" TextMode="MultiLine" /></td></tr>
    </table>
</asp:Content>
