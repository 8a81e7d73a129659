<%@ Page Title="Groups_Users" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Admin_Groups_Users" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td></td><td><telerik:RadListBox ID="RadListBox1" runat="server" DataValueField="Id" DataKeyField="Id" DataTextField="Name" /></td></tr>
    </table>
</asp:Content>
