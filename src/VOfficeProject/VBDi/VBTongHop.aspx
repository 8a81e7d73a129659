<%@ Page Title="Tìm kiếm, thống kê văn bản đi" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBDi_VBTongHop" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="DetailDialog" runat="server" Title="Chi tiết văn bản" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="ChoYKienDialog" runat="server" Title="Cho ý kiến" Width="800px" Height="500px" />
            <telerik:RadWindow ID="KetXuatDialog" runat="server" Title="Kết xuất" NavigateUrl="/VBDi/KetXuatTongHop.aspx" Width="1000px" Height="650px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script type="text/javascript">
            function ShowDetail(sender, args) { radopen('/VBDi/VBTongHop_Xem.aspx?Id=' + args.getDataKeyValue('Id'), 'DetailDialog'); }
            function ShowChoYKien() {
                var row = document.querySelector('#<%= RadGrid1.ClientID %> tr.rgSelectedRow');
                if (!row) { radalert('Chưa chọn văn bản'); return false; }
                radopen('/VBDi/VBChuaGiaoXuLy_ChoYKien.aspx?Id=' + JSON.parse(row.getAttribute('data-keys')).Id, 'ChoYKienDialog');
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
    <h3>Tìm kiếm, thống kê văn bản đi</h3>
    <table>
        <tr><td>Năm</td><td><telerik:RadComboBox ID="rcbYear" runat="server" /></td>
            <td>Số văn bản</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td></tr>
        <tr><td>Từ ngày</td><td><telerik:RadDatePicker ID="rdpTuNgay" runat="server" /></td>
            <td>Đến ngày</td><td><telerik:RadDatePicker ID="rdpDenNgay" runat="server" /></td></tr>
        <tr><td>Trạng thái</td><td>
            <telerik:RadComboBox ID="rcbThongKeTheo" runat="server">
                <Items>
                    <telerik:RadComboBoxItem Text="Tất cả" Value="0" />
                    <telerik:RadComboBoxItem Text="Trình lãnh đạo phòng" Value="1" />
                    <telerik:RadComboBoxItem Text="Đã phản hồi" Value="2" />
                    <telerik:RadComboBoxItem Text="Đã ký" Value="3" />
                    <telerik:RadComboBoxItem Text="Đã phát hành" Value="4" />
                    <telerik:RadComboBoxItem Text="Chờ ký" Value="5" />
                    <telerik:RadComboBoxItem Text="Trả lại" Value="99" />
                </Items>
            </telerik:RadComboBox></td>
            <td>Người xử lý</td><td><telerik:RadAutoCompleteBox ID="racNguoiXuLyChinh" runat="server" /><asp:HiddenField ID="hidNguoiXuLyChinh" runat="server" /></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td>
            <td>Phòng soạn thảo</td><td><telerik:RadComboBox ID="rcbPhongXuLy" runat="server" /></td></tr>
        <tr><td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td>
            <td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" /></td></tr>
        <tr><td>Trả lời văn bản đến</td><td><asp:TextBox ID="txtTraLoiCongVan" runat="server" /></td><td></td><td></td></tr>
    </table>
    <asp:LinkButton ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <asp:LinkButton ID="btnLamLai" runat="server" Text="Làm lại" OnClick="btnLamLai_Click" />
    <asp:LinkButton ID="btnXuatExcel" runat="server" Text="Xuất Excel" OnClick="btnXuatExcel_Click" />
    <asp:HyperLink ID="hlChoYKien" runat="server" Text="Cho ý kiến" NavigateUrl="#" onclick="return ShowChoYKien();" />
    <a href="#" onclick="radopen(null, 'KetXuatDialog'); return false;">Kết xuất</a> | <a href="/VBDi/KetXuatTongHopCYDARIO.aspx">Tổng hợp văn bản đi</a>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
        OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnGridExporting="RadGrid1_GridExporting">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="ShowDetail" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" Text="Đánh dấu" />
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" UniqueName="SoGhiSo" />
                <telerik:GridBoundColumn DataField="NgayVanBan" HeaderText="Ngày văn bản" UniqueName="NgayVanBan" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" UniqueName="TrichYeu" />
                <telerik:GridBoundColumn DataField="TenLoaiVanBan" HeaderText="Loại văn bản" UniqueName="TenLoaiVanBan" />
                <telerik:GridBoundColumn DataField="DonViSoanThao" HeaderText="Đơn vị soạn thảo" UniqueName="DonViSoanThao" />
                <telerik:GridBoundColumn DataField="KyNhan" HeaderText="Người ký" UniqueName="KyNhan" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
