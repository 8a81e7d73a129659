<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.TimKiemThongKe" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script type="text/javascript">
            function ShowAddForm() { radopen("/TaiLieu/VanBanPhapQuy_Detail.aspx", "AddDialog"); return false; }
            function ShowForm(url) { radopen(url, "AddDialog"); return false; }
        </script>
    </telerik:RadCodeBlock>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="AddDialog" runat="server" Title="Tài liệu" Width="950px" Height="600px" /></Windows>
    </telerik:RadWindowManager>
    <h3>Tìm kiếm, thống kê tài liệu</h3>
    <table>
        <tr><td>Số hiệu</td><td><asp:TextBox ID="txtSoHieuVB" runat="server" /></td><td>Tên tài liệu</td><td><asp:TextBox ID="txtTenTaiLieu" runat="server" /></td></tr>
        <tr><td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td><td>Nội dung</td><td><asp:TextBox ID="txtNoiDung" runat="server" /></td></tr>
        <tr><td>Lĩnh vực</td><td><telerik:RadComboBox ID="rcbLinhVuc" runat="server" /></td><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVB" runat="server" /></td></tr>
        <tr><td>Nơi ban hành</td><td><telerik:RadComboBox ID="rcbNoiBanHanh" runat="server" /></td><td>Hiệu lực</td><td><telerik:RadComboBox ID="rcbTrangThai" runat="server" /></td></tr>
        <tr><td>Ban hành từ</td><td><telerik:RadDatePicker ID="rdpNgayBanHanhTu" runat="server" /></td><td>đến</td><td><telerik:RadDatePicker ID="rdpNgayBanHanhDen" runat="server" /></td></tr>
        <tr><td>Hết hiệu lực từ</td><td><telerik:RadDatePicker ID="rdpNgayHetHieuLucTu" runat="server" /></td><td>đến</td><td><telerik:RadDatePicker ID="rdpNgayHetHieuLucDen" runat="server" /></td></tr>
    </table>
    <div>
        <asp:LinkButton ID="btnSearch" runat="server" OnClick="btnTraCuu_Click">Tra cứu</asp:LinkButton>
        <a href="#" onclick="return ShowAddForm();">Thêm mới</a>
        <asp:LinkButton ID="hlXoa" runat="server" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các tài liệu đã chọn?');">Xóa</asp:LinkButton>
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
        AllowMultiRowSelection="true" OnPreRender="RadGrid1_PreRender" OnItemDataBound="RadGrid1_ItemDataBound" OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged">
        <ClientSettings EnablePostBackOnRowClick="true" />
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="Chon" />
                <telerik:GridBoundColumn DataField="Id" UniqueName="Id" HeaderText="Id" Display="false" />
                <telerik:GridBoundColumn DataField="SoHieuVanBan" HeaderText="Số hiệu" />
                <telerik:GridBoundColumn DataField="TenThongTin" HeaderText="Tên tài liệu" />
                <telerik:GridBoundColumn DataField="NgayBanHanh" HeaderText="Ngày ban hành" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TenLinhVuc" HeaderText="Lĩnh vực" />
                <telerik:GridBoundColumn DataField="TenHieuLuc" HeaderText="Hiệu lực" />
                <telerik:GridTemplateColumn UniqueName="Xem">
                    <ItemTemplate>
                        <a href="#" onclick="return ShowForm('<%# Convert.ToInt32(Eval("Loai")) == 1 ? "/TaiLieu/TimKiemThongKeDetail.aspx?Id=" + Eval("Id") : "/TaiLieu/TaiLieuThongThuong_Detail.aspx?idx=xem&Id=" + Eval("Id") %>');">Xem</a>
                        <a href="#" onclick="return ShowForm('<%# (Convert.ToInt32(Eval("Loai")) == 1 ? "/TaiLieu/VanBanPhapQuy_Detail.aspx?Id=" : "/TaiLieu/TaiLieuThongThuong_Detail.aspx?Id=") + Eval("Id") %>');">Sửa</a>
                    </ItemTemplate>
                </telerik:GridTemplateColumn>
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" CancelSelectOnNullParameter="false" ConnectionString="<%$ ConnectionStrings:ZALLELIOConnectionString %>"
        ProviderName="<%$ ConnectionStrings:ZALLELIOConnectionString.ProviderName %>"
        SelectCommand="SELECT t.Id, t.Loai, t.SoHieuVanBan, t.TenThongTin, t.NgayBanHanh, l.TenLinhVuc, h.TenHieuLuc FROM ThongTin t LEFT JOIN DM_LinhVuc l ON l.Id = t.LinhVucId LEFT JOIN DM_ThongTinHieuLuc h ON h.Id = t.Id_HieuLuc
            WHERE ISNULL(t.SoHieuVanBan, '') LIKE '%' + @SoHieu + '%' AND ISNULL(t.TenThongTin, '') LIKE '%' + @Ten + '%' AND ISNULL(t.NguoiKy, '') LIKE '%' + @NguoiKy + '%' AND ISNULL(t.NoiDung, '') LIKE '%' + @NoiDung + '%'
            AND (ISNULL(@LinhVuc, '0') IN ('0', '') OR CAST(t.LinhVucId AS varchar(20)) = @LinhVuc) AND (ISNULL(@LoaiVB, '0') IN ('0', '') OR CAST(t.LoaiVanBanId AS varchar(20)) = @LoaiVB)
            AND (ISNULL(@NoiBanHanh, '0') IN ('0', '') OR CAST(t.NoiBanHanhId AS varchar(20)) = @NoiBanHanh) AND (ISNULL(@HieuLuc, '0') IN ('0', '') OR CAST(t.Id_HieuLuc AS varchar(20)) = @HieuLuc)
            AND (CAST(@BanHanhTu AS date) IS NULL OR t.NgayBanHanh &gt;= CAST(@BanHanhTu AS date)) AND (CAST(@BanHanhDen AS date) IS NULL OR t.NgayBanHanh &lt; DATEADD(day, 1, CAST(@BanHanhDen AS date)))
            AND (CAST(@HetTu AS date) IS NULL OR t.NgayHetHieuLuc &gt;= CAST(@HetTu AS date)) AND (CAST(@HetDen AS date) IS NULL OR t.NgayHetHieuLuc &lt; DATEADD(day, 1, CAST(@HetDen AS date)))
            ORDER BY t.NgayLap DESC, t.Id DESC">
        <SelectParameters>
            <asp:ControlParameter Name="SoHieu" ControlID="txtSoHieuVB" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="Ten" ControlID="txtTenTaiLieu" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="NguoiKy" ControlID="txtNguoiKy" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="NoiDung" ControlID="txtNoiDung" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="LinhVuc" ControlID="rcbLinhVuc" PropertyName="SelectedValue" Type="String" />
            <asp:ControlParameter Name="LoaiVB" ControlID="rcbLoaiVB" PropertyName="SelectedValue" Type="String" />
            <asp:ControlParameter Name="NoiBanHanh" ControlID="rcbNoiBanHanh" PropertyName="SelectedValue" Type="String" />
            <asp:ControlParameter Name="HieuLuc" ControlID="rcbTrangThai" PropertyName="SelectedValue" Type="String" />
            <asp:ControlParameter Name="BanHanhTu" ControlID="rdpNgayBanHanhTu" PropertyName="SelectedDate" Type="DateTime" />
            <asp:ControlParameter Name="BanHanhDen" ControlID="rdpNgayBanHanhDen" PropertyName="SelectedDate" Type="DateTime" />
            <asp:ControlParameter Name="HetTu" ControlID="rdpNgayHetHieuLucTu" PropertyName="SelectedDate" Type="DateTime" />
            <asp:ControlParameter Name="HetDen" ControlID="rdpNgayHetHieuLucDen" PropertyName="SelectedDate" Type="DateTime" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
