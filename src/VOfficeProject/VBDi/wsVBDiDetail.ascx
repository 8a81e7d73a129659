<%@ Control Language="C#" AutoEventWireup="true" Inherits="VBDi_wsVBDiDetail" %>
<table>
    <tr><td>Số văn bản đi</td><td><asp:Label ID="lblSoVanBanDi" runat="server" /></td></tr>
    <tr><td>Số ký hiệu</td><td><asp:Label ID="lblSoGhiSo" runat="server" /></td></tr>
    <tr><td>Ngày văn bản</td><td><asp:Label ID="lblNgayKhoiThao" runat="server" /></td></tr>
    <tr><td>Loại văn bản</td><td><asp:Label ID="lblLoaiVanBan" runat="server" /></td></tr>
    <tr><td>Người ký</td><td><asp:Label ID="lblLanhDao" runat="server" /></td></tr>
    <tr><td>Đơn vị soạn thảo</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
    <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
    <tr><td>Số trang</td><td><asp:Label ID="lblSoTrang" runat="server" /></td></tr>
    <tr><td>Số bản</td><td><asp:Label ID="lblSoBan" runat="server" /></td></tr>
    <tr><td>Nơi nhận</td><td><asp:Label ID="lblNoiNhan" runat="server" /></td></tr>
    <tr><td>Đính kèm</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
</table>
<%= TrangThaiHTML %>
<telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
    <Tabs>
        <telerik:RadTab Text="Luồng xử lý" Selected="true" />
        <telerik:RadTab Text="Ý kiến xử lý" />
        <telerik:RadTab Text="Nhật ký" />
    </Tabs>
</telerik:RadTabStrip>
<telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
    <telerik:RadPageView ID="PageView1" runat="server">
        <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
            OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick" />
    </telerik:RadPageView>
    <telerik:RadPageView ID="RadPageView1" runat="server">
        <telerik:RadListView ID="rlvYKienXuLy" runat="server" OnNeedDataSource="rlvYKienXuLy_NeedDataSource">
            <ItemTemplate><div><b><%# Eval("User") %></b> (<%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>): <%# Eval("Title") %> - <%# Eval("Body") %><table><%# Eval("ATT") %></table></div></ItemTemplate>
        </telerik:RadListView>
    </telerik:RadPageView>
    <telerik:RadPageView ID="RadPageView2" runat="server">
        <telerik:RadListView ID="rlvNhatKy" runat="server" OnNeedDataSource="rlvNhatKy_NeedDataSource">
            <ItemTemplate><div><b><%# Eval("User") %></b> (<%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>): <%# Eval("Title") %> - <%# Eval("Body") %><table><%# Eval("ATT") %></table><%# Eval("NhomXuLy") %></div></ItemTemplate>
        </telerik:RadListView>
    </telerik:RadPageView>
</telerik:RadMultiPage>
