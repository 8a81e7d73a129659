<%@ Page Title="Lịch phòng họp" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.QuanLyNghiepVu.LichPhongHop" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Lịch phòng họp</h3>
    <%= mnuString %>
    <asp:Panel runat="server" DefaultButton="btnSearch">
        <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm" OnClick="btnSearch_Click" />
    </asp:Panel>
    <asp:HiddenField ID="hhUsername" runat="server" />
    <div id="list">
        <asp:ListView ID="lvItems" runat="server">
            <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
            <ItemTemplate>
                <div class="item" data-key="<%# Eval("Id") %>">
                    <b><%# HttpUtility.HtmlEncode(Eval("Ten")) %></b> (<%# Eval("TrangThaiText") %>)<br />
                    <%# Eval("TuNgay", "{0:d/M/yyyy}") %> <%# Eval("TuLuc") %> - <%# Eval("DenNgay", "{0:d/M/yyyy}") %> <%# Eval("DenLuc") %>, phòng: <%# HttpUtility.HtmlEncode(Eval("PhongHop")) %><br />
                    Người đặt: <%# HttpUtility.HtmlEncode(Eval("NguoiDatPhong")) %>; thành phần: <%# HttpUtility.HtmlEncode(Eval("ThamGia")) %>
                </div>
            </ItemTemplate>
        </asp:ListView>
    </div>
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server" />
</asp:Content>
