<%@ Page Title="Users_UsersGoups" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_Users_UsersGoups" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td></td><td><telerik:RadListBox ID="RadListBox1" runat="server" CheckBoxes="true" DataValueField="Id" DataKeyField="Id" DataTextField="Name" OnItemDataBound="RadListBox1_ItemDataBound" /></td></tr>
    </table>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
</asp:Content>
