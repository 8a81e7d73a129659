<%@ Control Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.VBKetNoiCuc.wsVBCucGuiDetail" %>
<telerik:RadSplitter ID="Radsplitter11" runat="server" Orientation="Horizontal">
    <telerik:RadPane ID="Radpane11" runat="server">
        <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
            <Tabs>
                <telerik:RadTab Text="Thông tin văn bản" Selected="true" />
                <telerik:RadTab Text="Ý kiến xử lý" />
                <telerik:RadTab Text="Nhật ký" />
            </Tabs>
        </telerik:RadTabStrip>
    </telerik:RadPane>
    <telerik:RadPane ID="Radpane5" runat="server">
        <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
            <telerik:RadPageView ID="PageView1" runat="server">
                <telerik:RadCodeBlock ID="RadCodeBlock3" runat="server"><%= TrangThaiHTML %></telerik:RadCodeBlock>
                <table>
                    <tr><td>Số văn bản đi</td><td><asp:Label ID="lblSoVanBanDi" runat="server" /></td></tr>
                    <tr><td>Số ghi sổ</td><td><asp:Label ID="lblSoGhiSo" runat="server" /></td></tr>
                    <tr><td>Ngày khởi thảo</td><td><asp:Label ID="lblNgayKhoiThao" runat="server" /></td></tr>
                    <tr><td>Loại văn bản</td><td><asp:Label ID="lblLoaiVanBan" runat="server" /></td></tr>
                    <tr><td>Lãnh đạo ký</td><td><asp:Label ID="lblLanhDao" runat="server" /></td></tr>
                    <tr><td>Nơi ban hành</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
                    <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                    <tr><td>Số trang</td><td><asp:Label ID="lblSoTrang" runat="server" /></td></tr>
                    <tr><td>Số bản</td><td><asp:Label ID="lblSoBan" runat="server" /></td></tr>
                    <tr><td>Nơi nhận</td><td><asp:Label ID="lblNoiNhan" runat="server" /></td></tr>
                    <tr><td>Đính kèm</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
                </table>
                <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                    OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick" />
            </telerik:RadPageView>
            <telerik:RadPageView ID="RadPageView1" runat="server">
                <telerik:RadListView ID="rlvYKienXuLy" runat="server" OnNeedDataSource="rlvYKienXuLy_NeedDataSource">
                    <ItemTemplate>
                        <table><tr><td><b><%# Eval("User") %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>: <%# Eval("Title") %></td></tr>
                            <tr><td><%# Eval("Body") %></td></tr><%# Eval("ATT") %></table>
                    </ItemTemplate>
                </telerik:RadListView>
            </telerik:RadPageView>
            <telerik:RadPageView ID="RadPageView2" runat="server">
                <telerik:RadListView ID="rlvNhatKy" runat="server" OnNeedDataSource="rlvNhatKy_NeedDataSource">
                    <ItemTemplate>
                        <table><tr><td><b><%# Eval("User") %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>: <%# Eval("Title") %></td></tr>
                            <tr><td><%# Eval("Body") %></td></tr><%# Eval("ATT") %></table><%# Eval("NhomXuLy") %>
                    </ItemTemplate>
                </telerik:RadListView>
            </telerik:RadPageView>
        </telerik:RadMultiPage>
    </telerik:RadPane>
</telerik:RadSplitter>
