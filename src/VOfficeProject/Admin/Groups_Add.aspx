<%@ Page Title="Groups_Add" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_Groups_Add" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Tên *</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtDesciption" runat="server" TextMode="MultiLine" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
</asp:Content>
