<%@ Page Title="VB ĐI CẢNG VỤ" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBDi_VBDaPhatHanh" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="ChuyenXuLyDialog" runat="server" Title="Chuyển xử lý" Width="900px" Height="600px" />
            <telerik:RadWindow ID="CapNhatDialog" runat="server" Title="Cập nhật văn bản" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="YKienDialog" runat="server" Title="Xử lý văn bản" Width="800px" Height="500px" />
            <telerik:RadWindow ID="LuuTruCaNhanDialog" runat="server" Title="Lưu trữ cá nhân" Width="700px" Height="450px" />
        </Windows>
    </telerik:RadWindowManager>
    <script type="text/javascript">
        function selectedIds() {
            var ids = [], rows = document.querySelectorAll('#<%= RadGrid1.ClientID %> tr.rgSelectedRow');
            for (var i = 0; i < rows.length; i++) ids.push(JSON.parse(rows[i].getAttribute('data-keys')).Id);
            return ids;
        }
        function openFor(url, dialog) {
            var ids = selectedIds();
            if (ids.length == 0) { radalert('Chưa chọn văn bản'); return false; }
            radopen(url + ids[0], dialog);
            return false;
        }
        function OnClickChuyenXL(id) { radopen('/VBDi/VBChuaGiaoXuLy_ChuyenXuLyAll.aspx?AllId=' + id, 'ChuyenXuLyDialog'); }
        function ChuyenXuLyAll() {
            var ids = selectedIds();
            if (ids.length == 0) { radalert('Chưa chọn văn bản'); return false; }
            radopen('/VBDi/VBChuaGiaoXuLy_ChuyenXuLyAll.aspx?AllId=' + ids.join(','), 'ChuyenXuLyDialog');
            return false;
        }
    </script>
    <h3>VB ĐI CẢNG VỤ</h3>
    <asp:HyperLink ID="hlThemMoi" runat="server" Visible="false" Text="Thêm mới" NavigateUrl="/VBDi/VBDaPhatHanh_ThemMoi.aspx" />
    <asp:HyperLink ID="hlCapNhat" runat="server" Visible="false" Text="Cập nhật" NavigateUrl="#" onclick="return openFor('/VBDi/VBDaDaKy_PhatHanh.aspx?act=edit&Id=', 'CapNhatDialog');" />
    <asp:LinkButton ID="hlXoa" runat="server" Visible="false" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các văn bản đã chọn?');" />
    <asp:HyperLink ID="hlChuyenXuLy" runat="server" Visible="false" Text="Chuyển xử lý" NavigateUrl="#" onclick="return ChuyenXuLyAll();" />
    <a href="#" onclick="return openFor('/VBDi/VBChuaGiaoXuLy_ChoYKien.aspx?Id=', 'YKienDialog');">Cho ý kiến</a>
    <a href="#" onclick="return openFor('/VBDi/VBDuocGiaoXuLy_CapNhatTrangThai.aspx?Id=', 'YKienDialog');">Cập nhật trạng thái</a>
    <a href="#" onclick="return openFor('/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDi&Id=', 'LuuTruCaNhanDialog');">Lưu trữ cá nhân</a>
    <asp:LinkButton ID="lnkHoanThanhTatCa" runat="server" Text="Hoàn thành tất cả" OnClick="lnkHoanThanhTatCa_Click" OnClientClick="return confirm('Hoàn thành tất cả văn bản?');" />
    <asp:TextBox ID="txtSearchKey" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowMultiRowSelection="true"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
        OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="ClientSelectColumn" />
                <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" Text="Đánh dấu" />
                <telerik:GridImageColumn UniqueName="ct" />
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" UniqueName="SoGhiSo" />
                <telerik:GridBoundColumn DataField="NgayChuyen" HeaderText="Ngày" UniqueName="NgayChuyen" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" UniqueName="TrichYeu" />
                <telerik:GridBoundColumn DataField="TenLoaiVanBan" HeaderText="Loại văn bản" UniqueName="TenLoaiVanBan" />
                <telerik:GridBoundColumn DataField="DonViSoanThao" HeaderText="Đơn vị soạn thảo" UniqueName="DonViSoanThao" />
                <telerik:GridBoundColumn DataField="KyNhan" HeaderText="Người ký" UniqueName="KyNhan" />
                <telerik:GridButtonColumn UniqueName="btnChuyenXuLy" ButtonType="ImageButton" ImageUrl="/images/mailOutbox.gif" Text="Chuyển xử lý" />
                <telerik:GridBoundColumn DataField="NguoiChuTri" UniqueName="NguoiChuTri" Display="false" />
                <telerik:GridBoundColumn DataField="DanhSachNguoiXem" UniqueName="DanhSachNguoiXem" Display="false" />
                <telerik:GridBoundColumn DataField="VanBanDanhDau" UniqueName="VanBanDanhDau" Display="false" />
                <telerik:GridBoundColumn DataField="TrangThai" UniqueName="TrangThai" Display="false" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <h4>Chi tiết văn bản</h4>
    <table>
        <tr><td>Ngày khởi thảo</td><td><asp:Label ID="lblNgayKhoiThao" runat="server" /></td></tr>
        <tr><td>Đơn vị soạn thảo</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
        <tr><td>Người ký</td><td><asp:Label ID="lblLanhDao" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Loại văn bản</td><td><asp:Label ID="lblLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Ghi chú</td><td><asp:Label ID="lblGhiChu" runat="server" /></td></tr>
        <tr><td>Trả lời văn bản</td><td><asp:Label ID="lblTraLoiVB" runat="server" /></td></tr>
        <tr><td>Đính kèm</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
    </table>
    <h4>Luồng xử lý</h4>
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
        OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick" />
    <h4>Ý kiến xử lý</h4>
    <telerik:RadListView ID="rlvYKienXuLy" runat="server" OnNeedDataSource="rlvYKienXuLy_NeedDataSource">
        <ItemTemplate><div><b><%# Eval("User") %></b> (<%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>): <%# Eval("Title") %> - <%# Eval("Body") %><table><%# Eval("ATT") %></table></div></ItemTemplate>
    </telerik:RadListView>
    <h4>Nhật ký</h4>
    <telerik:RadListView ID="rlvNhatKy" runat="server" OnNeedDataSource="rlvNhatKy_NeedDataSource">
        <ItemTemplate><div><b><%# Eval("User") %></b> (<%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>): <%# Eval("Title") %> - <%# Eval("Body") %><table><%# Eval("ATT") %></table><%# Eval("NhomXuLy") %></div></ItemTemplate>
    </telerik:RadListView>
</asp:Content>
