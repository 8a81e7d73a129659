<%@ Control Language="C#" AutoEventWireup="true" Inherits="VBDen_wcVBDenNhatKy" %>
<table>
    <tr><td>Số đến</td><td><asp:Label ID="lblSoVanBanDen" runat="server" /></td></tr>
    <tr><td>Số ký hiệu</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
    <tr><td>Ngày văn bản</td><td><asp:Label ID="lblNgayBanHanh" runat="server" /></td></tr>
    <tr><td>Ngày đến</td><td><asp:Label ID="lblNgayNhan" runat="server" /></td></tr>
    <tr><td>Nơi gửi</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
    <tr><td>Hạn xử lý</td><td><asp:Label ID="lblHanXuLy" runat="server" /></td></tr>
    <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
    <tr><td>Ghi chú</td><td><asp:Label ID="lblGhiChu" runat="server" /></td></tr>
    <tr><td>Loại văn bản</td><td><asp:Label ID="lblLoaiCongVan" runat="server" /></td></tr>
    <tr><td>Độ mật</td><td><asp:Label ID="lblMucMat" runat="server" /></td></tr>
    <tr><td>Độ khẩn</td><td><asp:Label ID="lblMucKhan" runat="server" /></td></tr>
    <tr><td>Người ký</td><td><asp:Label ID="lblNguoiKy" runat="server" /></td></tr>
    <tr><td>Chức danh</td><td><asp:Label ID="lblChucDanh" runat="server" /></td></tr>
    <tr><td>Tệp đính kèm</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
</table>
<%= TrangThaiHTML %>
<h4>Luồng xử lý</h4>
<telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
    OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick">
    <ContextMenus>
        <telerik:RadTreeViewContextMenu ID="YKienContextMenu" runat="server">
            <Items>
                <telerik:RadMenuItem Text="Chuyển xử lý" Value="Chuyển xử lý" />
                <telerik:RadMenuItem Text="Cho ý kiến" Value="Cho ý kiến" />
            </Items>
        </telerik:RadTreeViewContextMenu>
        <telerik:RadTreeViewContextMenu ID="PheDuyetContextMenu" runat="server">
            <Items>
                <telerik:RadMenuItem Text="Phê duyệt" Value="Phê duyệt" />
            </Items>
        </telerik:RadTreeViewContextMenu>
    </ContextMenus>
</telerik:RadTreeView>
<h4>Ý kiến xử lý</h4>
<telerik:RadListView ID="rlvYKienXuLy" runat="server" OnNeedDataSource="rlvYKienXuLy_NeedDataSource">
    <ItemTemplate>
        <table style="width:100%">
            <tr><td><b><%# HttpUtility.HtmlEncode(Eval("User")) %></b> (<%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>): <%# HttpUtility.HtmlEncode(Eval("Title")) %></td></tr>
            <tr><td><%# HttpUtility.HtmlEncode(Eval("Body")) %></td></tr>
            <%# Eval("ATT") %>
        </table>
    </ItemTemplate>
</telerik:RadListView>
<h4>Nhật ký</h4>
<telerik:RadListView ID="rlvNhatKy" runat="server" OnNeedDataSource="rlvNhatKy_NeedDataSource">
    <ItemTemplate>
        <table style="width:100%">
            <tr><td><b><%# HttpUtility.HtmlEncode(Eval("User")) %></b> (<%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>): <%# HttpUtility.HtmlEncode(Eval("Title")) %></td></tr>
            <tr><td><%# HttpUtility.HtmlEncode(Eval("Body")) %></td></tr>
            <%# Eval("ATT") %>
            <tr><td><%# Eval("NhomXuLy") %></td></tr>
        </table>
    </ItemTemplate>
</telerik:RadListView>
