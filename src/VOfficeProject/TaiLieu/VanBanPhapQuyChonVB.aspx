<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.VanBanPhapQuyChonVB" %>
<%@ Import Namespace="System.Linq" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        // Hands the chosen document and the kind of relation (the id of the item chosen in rcbLienHe) to the page that opened the picker.
        function chon(id) {
            var ids = [<%= string.Join(",", rcbLienHe.Items.Select(i => i.Value)) %>];
            var w = GetRadWindow();
            w.BrowserWindow.chonVanBan(id, ids[document.getElementById("<%= rcbLienHe.ClientID %>").selectedIndex]);
            w.close();
            return false;
        }
    </script>
    <table>
        <tr><td>Số hiệu</td><td><asp:TextBox ID="txtSoHieuVB" runat="server" /></td><td>Ngày văn bản</td><td><telerik:RadDatePicker ID="rdpNgayVanBan" runat="server" /></td></tr>
        <tr><td>Tên tài liệu</td><td><asp:TextBox ID="txtTenTaiLieu" runat="server" /></td><td>Nơi ban hành</td><td><telerik:RadComboBox ID="rcbNoiBanHanh" runat="server" /></td></tr>
        <tr><td>Liên quan</td><td><telerik:RadComboBox ID="rcbLienHe" runat="server" /></td><td colspan="2"><asp:Button ID="btnTim" runat="server" Text="Tìm" OnClick="btnTim_Click" /></td></tr>
    </table>
    <telerik:RadGrid ID="RadGrid1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" AllowPaging="true" PageSize="15">
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridTemplateColumn UniqueName="Chon">
                    <ItemTemplate><a href="#" onclick="return chon(<%# Eval("Id") %>);">Chọn</a></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="SoHieuVanBan" HeaderText="Số hiệu" />
                <telerik:GridBoundColumn DataField="TenThongTin" HeaderText="Tên văn bản" />
                <telerik:GridBoundColumn DataField="NgayBanHanh" HeaderText="Ngày ban hành" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TenCoQuanDonVi" HeaderText="Nơi ban hành" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" CancelSelectOnNullParameter="false" ConnectionString="<%$ ConnectionStrings:ZALLELIOConnectionString %>"
        ProviderName="<%$ ConnectionStrings:ZALLELIOConnectionString.ProviderName %>"
        SelectCommand="SELECT t.Id, t.SoHieuVanBan, t.TenThongTin, t.NgayBanHanh, c.TenCoQuanDonVi FROM ThongTin t LEFT JOIN DM_CoQuanGuiVB c ON c.Id = t.NoiBanHanhId WHERE t.Loai = 1 AND ISNULL(t.SoHieuVanBan, '') LIKE '%' + @SoHieu + '%' AND ISNULL(t.TenThongTin, '') LIKE '%' + @Ten + '%' AND (ISNULL(@NoiBanHanh, '0') IN ('0', '') OR c.MaDonVi = @NoiBanHanh) AND (CAST(@Ngay AS date) IS NULL OR CAST(t.NgayBanHanh AS date) = CAST(@Ngay AS date)) ORDER BY t.NgayBanHanh DESC">
        <SelectParameters>
            <asp:ControlParameter Name="SoHieu" ControlID="txtSoHieuVB" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="Ten" ControlID="txtTenTaiLieu" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
            <asp:ControlParameter Name="NoiBanHanh" ControlID="rcbNoiBanHanh" PropertyName="SelectedValue" Type="String" DefaultValue="0" />
            <asp:ControlParameter Name="Ngay" ControlID="rdpNgayVanBan" PropertyName="SelectedDate" Type="DateTime" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
