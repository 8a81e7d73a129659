<%@ Page Title="Lịch đặt phương tiện" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.QuanLyNghiepVu.LichXeCongTac" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Lịch đặt phương tiện</h3>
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
                    <%# Eval("TuNgay", "{0:d/M/yyyy}") %> <%# Eval("TuLuc") %> - <%# Eval("DenNgay", "{0:d/M/yyyy}") %> <%# Eval("DenLuc") %>; <%# HttpUtility.HtmlEncode(Eval("DiemDon")) %> - <%# HttpUtility.HtmlEncode(Eval("DiemDen")) %><br />
                    Xe: <%# HttpUtility.HtmlEncode(Eval("TenXe")) %>, lái xe: <%# HttpUtility.HtmlEncode(Eval("LaiXe")) %>, người đặt: <%# HttpUtility.HtmlEncode(Eval("NguoiDatXe")) %>
                </div>
            </ItemTemplate>
        </asp:ListView>
    </div>
    <a id="more" href="#" onclick="return loadMore(row, true)">Xem thêm</a>
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            function row(r) {
                return '<div class="item" data-key="' + esc(r.Id) + '">' + '<b>' + esc(r.Ten) + '</b> (' + esc(r.TrangThaiText) + ')<br />' + jsDate(r.TuNgay) + ' ' + esc(r.TuLuc) + ' - ' + jsDate(r.DenNgay) + ' ' + esc(r.DenLuc) + '; ' + esc(r.DiemDon) + ' - ' + esc(r.DiemDen)
                    + '<br />Xe: ' + esc(r.TenXe) + ', lái xe: ' + esc(r.LaiXe) + ', người đặt: ' + esc(r.NguoiDatXe) + '</div>';
            }
        </script>
    </telerik:RadScriptBlock>
</asp:Content>
