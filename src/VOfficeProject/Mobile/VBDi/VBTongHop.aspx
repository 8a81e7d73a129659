<%@ Page Title="Tìm kiếm văn bản đi" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.MobileList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Tìm kiếm văn bản đi</h3>
    <asp:Panel runat="server" DefaultButton="btnSearch">
        <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm" OnClick="btnSearch_Click" />
    </asp:Panel>
    <asp:HiddenField ID="hhUsername" runat="server" />
    <div id="list">
        <asp:ListView ID="lvItems" runat="server">
            <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
            <ItemTemplate>
                <div class="item" data-key="<%# Eval("Id") %>">
                    <a href="VBDi_Detail.aspx?Id=<%# Eval("Id") %>"><%# HttpUtility.HtmlEncode(Eval("SoGhiSo")) %> <%# Eval("NgayDen", "{0:d/M/yyyy}") %><br />
                    <span class="<%# Eval("FontBold") %>"><%# HttpUtility.HtmlEncode(Eval("TrichYeu")) %></span></a>
                </div>
            </ItemTemplate>
        </asp:ListView>
    </div>
    <a id="more" href="#" onclick="return loadMore(row, true)">Xem thêm</a>
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            function row(r) {
                return '<div class="item" data-key="' + esc(r.Id) + '">' + '<a href="VBDi_Detail.aspx?Id=' + r.Id + '">' + esc(r.SoGhiSo) + ' ' + esc(r.NgayDen) + '<br /><span class="' + (r.FontBold || '') + '">' + esc(r.TrichYeu) + '</span></a>' + '</div>';
            }
        </script>
    </telerik:RadScriptBlock>
</asp:Content>
