<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.VanBanPhapQuyDetail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="nav" runat="server">
        <a id="hlBack" runat="server" href="/TaiLieu/VanBanPhapQuy.aspx">Quay lại</a>
        <asp:HyperLink ID="lnkCapNhat" runat="server" Visible="false">Sửa</asp:HyperLink>
        <asp:HyperLink ID="hlXoa" runat="server" Visible="false">Xóa</asp:HyperLink>
    </div>
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs>
            <telerik:RadTab Text="Thông tin" Selected="true" />
            <telerik:RadTab Text="Nội dung" />
            <telerik:RadTab Text="VB liên quan" />
        </Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            <table>
                <tr><td>Số hiệu</td><td><asp:Label ID="lblSoHieu" runat="server" /></td><td>Ngày ban hành</td><td><asp:Label ID="lblNgayBanHanh" runat="server" /></td></tr>
                <tr><td>Trích yếu</td><td colspan="3"><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                <tr><td>Loại văn bản</td><td><asp:Label ID="lblLoaiVanBan" runat="server" /></td><td>Ngày áp dụng</td><td><asp:Label ID="lblNgayApDung" runat="server" /></td></tr>
                <tr><td>Lĩnh vực</td><td><asp:Label ID="lblLinhVuc" runat="server" /></td><td>Ngày hết hiệu lực</td><td><asp:Label ID="lblNgayHetHieuLuc" runat="server" /></td></tr>
                <tr><td>Người ký</td><td><asp:Label ID="lblNguoiKy" runat="server" /></td><td>Tình trạng hiệu lực</td><td><asp:Label ID="lblTinhTrangHieuLuc" runat="server" /></td></tr>
            </table>
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp đính kèm">
                            <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Path") %>' Text='<%# Eval("Name") %>' Target="_blank" /></ItemTemplate>
                        </telerik:GridTemplateColumn>
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView1" runat="server">
            <asp:Literal ID="lMain" runat="server" />
            <asp:RadioButtonList ID="rblDinhKemLst" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView2" runat="server">
            <telerik:RadGrid ID="RadGrid1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="SoHieu" HeaderText="Số hiệu">
                            <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# "/TaiLieu/VanBanPhapQuyDetail.aspx?Id=" + Eval("Id") %>' Text='<%# Eval("SoHieuVanBan") %>' /></ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridBoundColumn DataField="TenThongTin" HeaderText="Tên văn bản" />
                        <telerik:GridBoundColumn DataField="NgayBanHanh" HeaderText="Ngày ban hành" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="TenLienQuan" HeaderText="Liên quan" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ZALLELIOConnectionString %>"
                ProviderName="<%$ ConnectionStrings:ZALLELIOConnectionString.ProviderName %>"
                SelectCommand="SELECT t.Id, t.SoHieuVanBan, t.TenThongTin, t.NgayBanHanh, l.TenLienQuan FROM ThongTinLienQuan r JOIN ThongTin t ON t.Id = r.Id_VanBanCha LEFT JOIN DM_ThongTinLienQuan l ON l.Id = r.Id_ThongTinLienQuan WHERE r.Id_VanBan = @Id">
                <SelectParameters><asp:QueryStringParameter Name="Id" QueryStringField="Id" Type="Int32" /></SelectParameters>
            </asp:SqlDataSource>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
