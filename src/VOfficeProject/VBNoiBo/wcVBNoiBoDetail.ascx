<%@ Control Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.wcVBNoiBoDetail" %>
<telerik:RadSplitter ID="Radsplitter11" runat="server">
    <telerik:RadPane ID="Radpane11" runat="server">
        <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
            <Tabs><telerik:RadTab Text="Thông tin" Selected="true" /><telerik:RadTab Text="Ý kiến xử lý" /><telerik:RadTab Text="Nhật ký" /></Tabs>
        </telerik:RadTabStrip>
    </telerik:RadPane>
    <telerik:RadPane ID="Radpane5" runat="server">
        <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
            <telerik:RadPageView ID="PageView1" runat="server">
                <telerik:RadCodeBlock ID="RadCodeBlock3" runat="server"><%= TrangThaiHTML %></telerik:RadCodeBlock>
                <table>
                    <tr><td>Số văn bản:</td><td><asp:Label ID="lblSoVanBanDen" runat="server" /></td></tr>
                    <tr><td>Số ký hiệu:</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
                    <tr><td>Ngày văn bản:</td><td><asp:Label ID="lblNgayBanHanh" runat="server" /></td></tr>
                    <tr><td>Ngày gửi:</td><td><asp:Label ID="lblNgayNhan" runat="server" /></td></tr>
                    <tr><td>Hạn xử lý:</td><td><asp:Label ID="lblHanXuLy" runat="server" /></td></tr>
                    <tr><td>Đơn vị gửi:</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
                    <tr><td>Trích yếu:</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                    <tr><td>Loại văn bản:</td><td><asp:Label ID="lblLoaiCongVan" runat="server" /></td></tr>
                    <tr><td>Người ký:</td><td><asp:Label ID="lblNguoiKy" runat="server" /></td></tr>
                    <tr><td>Đính kèm:</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
                </table>
                <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                    OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick">
                    <ContextMenus>
                        <telerik:RadTreeViewContextMenu ID="PheDuyetContextMenu" runat="server"><Items><telerik:RadMenuItem Text="Phê duyệt" Value="Phê duyệt" /><telerik:RadMenuItem Text="Chuyển xử lý" Value="Chuyển xử lý" /></Items></telerik:RadTreeViewContextMenu>
                        <telerik:RadTreeViewContextMenu ID="YKienContextMenu" runat="server"><Items><telerik:RadMenuItem Text="Cho ý kiến" Value="Cho ý kiến" /></Items></telerik:RadTreeViewContextMenu>
                    </ContextMenus>
                </telerik:RadTreeView>
            </telerik:RadPageView>
            <telerik:RadPageView ID="RadPageView1" runat="server">
                <telerik:RadListView ID="rlvYKienXuLy" runat="server" OnNeedDataSource="rlvYKienXuLy_NeedDataSource">
                    <ItemTemplate><table><tr><td><b><%# Eval("User") %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>: <%# Eval("Title") %></td></tr><tr><td><%# Eval("Body") %></td></tr><%# Eval("ATT") %></table></ItemTemplate>
                </telerik:RadListView>
            </telerik:RadPageView>
            <telerik:RadPageView ID="RadPageView2" runat="server">
                <telerik:RadListView ID="rlvNhatKy" runat="server" OnNeedDataSource="rlvNhatKy_NeedDataSource">
                    <ItemTemplate><table><tr><td><b><%# Eval("User") %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>: <%# Eval("Title") %></td></tr><tr><td><%# Eval("Body") %></td></tr><%# Eval("ATT") %><tr><td><%# Eval("NhomXuLy") %></td></tr></table></ItemTemplate>
                </telerik:RadListView>
            </telerik:RadPageView>
        </telerik:RadMultiPage>
    </telerik:RadPane>
</telerik:RadSplitter>
