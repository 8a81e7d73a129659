<%@ Page Title="Văn bản nội bộ đang xử lý" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBNoiBo.VBDangXuLy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Văn bản nội bộ đang xử lý</h3>
    <%= mnuString %>
    <asp:Panel runat="server" DefaultButton="btnSearch">
        <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm" OnClick="btnSearch_Click" />
    </asp:Panel>
    <asp:HiddenField ID="hhUsername" runat="server" />
    <div id="list">
        <asp:ListView ID="lvItems" runat="server" OnItemDataBound="lvItems_ItemDataBound">
            <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
            <ItemTemplate>
                <div class="item" data-key="<%# Eval("Id") %>"><input type="checkbox" name="chon" value="<%# Eval("Id") %>" /> 
                    <a href="VBNoiBo_Detail.aspx?Id=<%# Eval("Id") %>"><%# HttpUtility.HtmlEncode(Eval("SoGhiSo")) %> <%# Eval("NgayDen", "{0:d/M/yyyy}") %><br />
                    <asp:Label ID="lblTrichYeu" runat="server" Text='<%# HttpUtility.HtmlEncode(Eval("TrichYeu")) %>' />
                    <asp:HiddenField ID="hhDanhSachNguoiXem" runat="server" Value='<%# Eval("DanhSachNguoiXem") %>' /></a>
                </div>
            </ItemTemplate>
        </asp:ListView>
    </div>
    <a id="more" href="#" onclick="return loadMore(row, true)">Xem thêm</a>
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            function row(r) {
                return '<div class="item" data-key="' + esc(r.Id) + '">' + '<input type="checkbox" name="chon" value="' + r.Id + '" /> ' + '<a href="VBNoiBo_Detail.aspx?Id=' + r.Id + '">' + esc(r.SoGhiSo) + ' ' + esc(r.NgayDen) + '<br /><span class="' + (r.FontBold || '') + '">' + esc(r.TrichYeu) + '</span></a>' + '</div>';
            }
        </script>
    </telerik:RadScriptBlock>
</asp:Content>
