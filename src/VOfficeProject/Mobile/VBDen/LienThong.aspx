<%@ Page Title="Văn bản liên thông chờ tiếp nhận" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDen.LienThong" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Văn bản liên thông chờ tiếp nhận</h3>
    <asp:Panel runat="server" DefaultButton="btnSearch">
        <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm" OnClick="btnSearch_Click" />
    </asp:Panel>
    <asp:HiddenField ID="hhUsername" runat="server" />
    <div id="list">
        <asp:ListView ID="lvItems" runat="server" OnItemDataBound="lvItems_ItemDataBound">
            <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
            <ItemTemplate>
                <div class="item" data-key="<%# Eval("DocId") %>">
                    <a href="LienThongDetail.aspx?DocId=<%# Eval("DocId") %>"><%# HttpUtility.HtmlEncode(Eval("Code")) %> <%# Eval("PromulgationDate", "{0:d/M/yyyy}") %> <%# HttpUtility.HtmlEncode(Eval("TenTrangThai")) %><br />
                    <asp:Label ID="lblTrichYeu" runat="server" Text='<%# HttpUtility.HtmlEncode(Eval("Subject")) %>' /></a>
                    <asp:HiddenField ID="hhDanhSachNguoiXem" runat="server" Value='<%# Eval("DanhSachNguoiXem") %>' />
                </div>
            </ItemTemplate>
        </asp:ListView>
    </div>
    <a id="more" href="#" onclick="return loadMore(row, true)">Xem thêm</a>
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            function row(r) {
                return '<div class="item" data-key="' + esc(r.Id) + '">' + '<a href="LienThongDetail.aspx?DocId=' + r.Id + '">' + esc(r.SoGhiSo) + ' ' + esc(r.NgayDen) + '<br /><span class="' + (r.FontBold || '') + '">' + esc(r.TrichYeu) + '</span></a>' + '</div>';
            }
        </script>
    </telerik:RadScriptBlock>
</asp:Content>
