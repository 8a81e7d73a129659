<%@ Page Title="Tìm kiếm, thống kê văn bản đến" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBDen_VBTongHop" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="DetailDialog" runat="server" Title="Chi tiết văn bản đến" Width="1000px" Height="650px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script type="text/javascript">
            function showvb(id) { radopen('/Popup/ChiTietVBDen.aspx?Id=' + id, 'DetailDialog'); }
            function ShowDetail(sender, args) { showvb(args.getDataKeyValue('Id')); }
        </script>
    </telerik:RadCodeBlock>
    <h3>Tìm kiếm, thống kê văn bản đến</h3>
    <table>
        <tr><td>Năm</td><td><telerik:RadComboBox ID="rcbYear" runat="server" /></td>
            <td>Khối</td><td>
                <telerik:RadComboBox ID="rcbIsDang" runat="server">
                    <Items>
                        <telerik:RadComboBoxItem Text="Tất cả" Value="2" />
                        <telerik:RadComboBoxItem Text="Cảng vụ" Value="0" />
                        <telerik:RadComboBoxItem Text="Đảng" Value="1" />
                    </Items>
                </telerik:RadComboBox></td></tr>
        <tr><td>Từ ngày</td><td><telerik:RadDatePicker ID="rdpTuNgay" runat="server" /></td>
            <td>Đến ngày</td><td><telerik:RadDatePicker ID="rdpDenNgay" runat="server" /></td></tr>
        <tr><td>Số đến</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td>
            <td>Số ký hiệu</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Trạng thái</td><td>
            <telerik:RadComboBox ID="rcbThongKeTheo" runat="server">
                <Items>
                    <telerik:RadComboBoxItem Text="Tất cả" Value="0" />
                    <telerik:RadComboBoxItem Text="Đang xử lý" Value="2" />
                    <telerik:RadComboBoxItem Text="Đã kết thúc" Value="3" />
                    <telerik:RadComboBoxItem Text="Chờ phê duyệt" Value="5" />
                    <telerik:RadComboBoxItem Text="Đã phê duyệt" Value="7" />
                    <telerik:RadComboBoxItem Text="Trả lại" Value="99" />
                </Items>
            </telerik:RadComboBox></td>
            <td>Người chỉ đạo</td><td><telerik:RadComboBox ID="rcbNguoiPheDuyet" runat="server" /></td></tr>
        <tr><td>Phòng xử lý</td><td colspan="3">
            <telerik:RadComboBox ID="rcbPhongBan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongBan_SelectedIndexChanged" />
            <asp:CheckBox ID="cbCheckAllCDVNC" runat="server" Text="Chọn tất cả" Visible="false" AutoPostBack="true" OnCheckedChanged="cbCheckAllCDVNC_CheckedChanged" />
            <telerik:RadListBox ID="rlbUserByPhong" runat="server" CheckBoxes="true" Visible="false" /></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td>
            <td>Phân loại</td><td><telerik:RadComboBox ID="rcbPhanLoai" runat="server" /></td></tr>
        <tr><td>Nơi gửi</td><td>
            <telerik:RadAutoCompleteBox ID="racNoiGui" runat="server"><WebServiceSettings Path="VBTongHop.aspx" Method="GetCoQuanGuiVB" /></telerik:RadAutoCompleteBox></td>
            <td>Người xử lý chính</td><td>
            <telerik:RadAutoCompleteBox ID="racNguoiXuLyChinh" runat="server"><WebServiceSettings Path="VBTongHop.aspx" Method="GetNguoiXuLyChinh" /></telerik:RadAutoCompleteBox>
            <asp:HiddenField ID="hidNguoiXuLyChinh" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td colspan="3"><asp:TextBox ID="txtTrichYeu" runat="server" Columns="60" /></td></tr>
    </table>
    <asp:LinkButton ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <asp:LinkButton ID="btnLamLai" runat="server" Text="Làm lại" OnClick="btnLamLai_Click" />
    <asp:LinkButton ID="btnXuatExcel" runat="server" Text="Xuất Excel" OnClick="btnXuatExcel_Click" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
        OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnGridExporting="RadGrid1_GridExporting">
        <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="ShowDetail" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" Text="Đánh dấu" />
                <telerik:GridBoundColumn DataField="SoVanBanDen" HeaderText="Số đến" UniqueName="SoVanBanDen" />
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" UniqueName="SoGhiSo" />
                <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Nơi gửi" UniqueName="NoiGui" />
                <telerik:GridBoundColumn DataField="NgayDen" HeaderText="Ngày đến" UniqueName="NgayDen" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" UniqueName="TrichYeu" />
                <telerik:GridBoundColumn DataField="HanXuLy" HeaderText="Hạn xử lý" UniqueName="HanXuLy" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="MaTheLoai" HeaderText="Phân loại" UniqueName="TheLoai" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
