<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.VanBanPhapQuy_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Lưu</asp:LinkButton></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <div>
        <asp:RadioButton ID="cbIsVanBanPhapQuy" runat="server" GroupName="Loai" Text="Văn bản pháp quy" Checked="true" />
        <asp:RadioButton ID="cbIsTaiLieuThongThuong" runat="server" GroupName="Loai" Text="Tài liệu thông thường" AutoPostBack="true" OnCheckedChanged="cbIsVanBanPhapQuy_CheckedChanged" />
    </div>
    <table>
        <tr><td>Tên tài liệu (*)</td><td colspan="3"><asp:TextBox ID="txtTenTaiLieu" runat="server" Width="500px" /></td></tr>
        <tr><td>Số hiệu văn bản (*)</td><td><asp:TextBox ID="txtSoHieuVB" runat="server" /></td><td>Ngày ban hành</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
        <tr><td>Ngày hiệu lực</td><td><telerik:RadDatePicker ID="rdpNgayHieuLuc" runat="server" /></td><td>Ngày hết hiệu lực</td><td><telerik:RadDatePicker ID="rdpNgayHetHieuLuc" runat="server" /></td></tr>
        <tr><td>Lĩnh vực</td><td><telerik:RadComboBox ID="rcbLinhVuc" runat="server" /></td><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVB" runat="server" /></td></tr>
        <tr><td>Nơi ban hành</td><td colspan="3"><telerik:RadComboBox ID="rcbNoiBanHanh" runat="server" /></td></tr>
        <tr><td>Trích yếu (*)</td><td colspan="3"><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Width="500px" /></td></tr>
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
    </table>
</asp:Content>
