<%@ Page Title="Trang chủ" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <div class="tiles"><%= htmlS %></div>
    </telerik:RadCodeBlock>
</asp:Content>
