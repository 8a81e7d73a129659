<%@ Page Title="Lịch làm việc lãnh đạo" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.LichCongTac.Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Lịch làm việc lãnh đạo</h3>
    <%= mnuString %>
    <asp:ListView ID="lvItems" runat="server">
        <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
        <ItemTemplate>
            <div class="<%# Eval("ColorClass") %>" id="<%# Eval("IdString") %>">
                <b><%# Eval("NgayText") %>: <%# HttpUtility.HtmlEncode(Eval("FullName")) %></b>
                <table><%# Eval("LichDetailList") %></table>
            </div>
        </ItemTemplate>
    </asp:ListView>
</asp:Content>
