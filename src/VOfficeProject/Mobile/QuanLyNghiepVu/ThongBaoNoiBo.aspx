<%@ Page Title="Thông báo nội bộ" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.QuanLyNghiepVu.ThongBaoNoiBo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Thông báo nội bộ</h3>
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
                    <b><%# HttpUtility.HtmlEncode(Eval("TieuDe")) %></b> (<%# Eval("TrangThaiText") %>)<br />
                    <%# Eval("TuNgay") %> - <%# Eval("DenNgay") %>, <%# HttpUtility.HtmlEncode(Eval("NguoiPhatHanh")) %>
                </div>
            </ItemTemplate>
        </asp:ListView>
    </div>
    <a id="more" href="#" onclick="return loadMore(row, true)">Xem thêm</a>
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            function row(r) {
                return '<div class="item" data-key="' + esc(r.Id) + '">' + '<b>' + esc(r.TieuDe) + '</b> (' + esc(r.TrangThaiText) + ')<br />' + esc(r.TuNgay) + ' - ' + esc(r.DenNgay) + ', ' + esc(r.NguoiPhatHanh) + '</div>';
            }
        </script>
    </telerik:RadScriptBlock>
</asp:Content>
