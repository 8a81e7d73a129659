<%@ Page Title="Lịch làm việc cán bộ" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.LichCongTac.LichLamViecCanBo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Lịch làm việc cán bộ</h3>
    Phòng: <asp:DropDownList ID="rcbPhongBan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongBan_SelectedIndexChanged1" />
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
