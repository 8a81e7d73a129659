<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.VanBanPhapQuyDetailInsert" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function ShowChonVB() { radopen(null, "RadWindow1"); return false; }
            // Called by the picker: the chosen document and the kind of relation go back through the hidden fields.
            function chonVanBan(id, lienQuan) {
                document.getElementById("<%= Id_VanBanCha.ClientID %>").value = id;
                document.getElementById("<%= Id_ThongTinLienQuan.ClientID %>").value = lienQuan;
                document.getElementById("<%= btn.ClientID %>").click();
            }
        </script>
    </telerik:RadCodeBlock>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="RadWindow1" runat="server" NavigateUrl="/TaiLieu/VanBanPhapQuyChonVB.aspx" Title="Chọn văn bản liên quan" Width="900px" Height="550px" /></Windows>
    </telerik:RadWindowManager>
    <div>
        <a id="hlBack" runat="server" href="/TaiLieu/VanBanPhapQuy.aspx">Quay lại</a>
        <asp:LinkButton ID="hlThemMoi" runat="server" OnClick="hlThemMoi_Click">Thêm mới</asp:LinkButton>
        <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Lưu</asp:LinkButton>
    </div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Hiệu lực</td><td colspan="3"><asp:RadioButtonList ID="rblHieuLuc" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>Tên tài liệu (*)</td><td colspan="3"><asp:TextBox ID="txtTenTaiLieu" runat="server" Width="500px" /></td></tr>
        <tr><td>Số hiệu văn bản (*)</td><td><asp:TextBox ID="txtSoHieuVB" runat="server" /></td><td>Ngày ban hành</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
        <tr><td>Ngày hiệu lực</td><td><telerik:RadDatePicker ID="rdpNgayHieuLuc" runat="server" /></td><td>Ngày hết hiệu lực</td><td><telerik:RadDatePicker ID="rdpNgayHetHieuLuc" runat="server" /></td></tr>
        <tr><td>Lĩnh vực</td><td><telerik:RadComboBox ID="rcbLinhVuc" runat="server" /></td><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVB" runat="server" /></td></tr>
        <tr><td>Nơi ban hành (*)</td><td><telerik:RadAutoCompleteBox ID="racNoiGui" runat="server"><WebServiceSettings Path="/TaiLieu/VanBanPhapQuyDetailInsert.aspx" Method="GetCoQuanGuiVB" /></telerik:RadAutoCompleteBox></td>
            <td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td></tr>
        <tr><td>Nội dung</td><td colspan="3"><telerik:RadEditor ID="reNoiDung" runat="server" /></td></tr>
        <tr><td>Đính kèm</td><td colspan="3"><telerik:RadAsyncUpload ID="rauFiles" runat="server" />
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand" OnPreRender="rgDinhKem_PreRender">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp đính kèm">
                            <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Path") %>' Text='<%# Eval("Name") %>' Target="_blank" /></ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Xóa" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid></td></tr>
        <tr><td>Người xem</td><td colspan="3"><asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" CheckBoxes="true" /></td></tr>
        <tr><td>VB liên quan</td><td colspan="3"><a href="#" onclick="return ShowChonVB();">Chọn văn bản liên quan</a>
            <telerik:RadGrid ID="rgVanBanLienQuan" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgVanBanLienQuan_NeedDataSource" OnItemCommand="rgVanBanLienQuan_ItemCommand" OnPreRender="rgVanBanLienQuan_PreRender">
                <MasterTableView DataKeyNames="Id_VanBanCha">
                    <Columns>
                        <telerik:GridBoundColumn DataField="SoHieuVanBan" HeaderText="Số hiệu" />
                        <telerik:GridBoundColumn DataField="TenThongTin" HeaderText="Tên văn bản" />
                        <telerik:GridBoundColumn DataField="LienQuan" HeaderText="Liên quan" />
                        <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Bỏ" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
            <asp:HiddenField ID="Id_VanBanCha" runat="server" />
            <asp:HiddenField ID="Id_ThongTinLienQuan" runat="server" />
            <asp:Button ID="btn" runat="server" OnClick="btn_Click" style="display:none" /></td></tr>
    </table>
</asp:Content>
