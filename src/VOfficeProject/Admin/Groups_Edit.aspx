<%@ Page Title="Groups_Edit" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_Groups_Edit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Tên *</td><td><asp:TextBox ID="txtName" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Mô tả</td><td><asp:TextBox ID="txtDesciption" runat="server" TextMode="MultiLine" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
</asp:Content>
