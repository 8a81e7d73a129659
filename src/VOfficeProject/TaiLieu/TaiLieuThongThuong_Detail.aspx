<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.TaiLieuThongThuong_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Lưu</asp:LinkButton></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <div>
        <asp:RadioButton ID="cbIsVanBanPhapQuy" runat="server" GroupName="Loai" Text="Văn bản pháp quy" AutoPostBack="true" OnCheckedChanged="cbIsVanBanPhapQuy_CheckedChanged" />
        <asp:RadioButton ID="cbIsTaiLieuThongThuong" runat="server" GroupName="Loai" Text="Tài liệu thông thường" Checked="true" />
    </div>
    <table>
        <tr><td>Tên tài liệu (*)</td><td colspan="3"><asp:TextBox ID="txtTenTaiLieu" runat="server" Width="500px" /></td></tr>
        <tr><td>Lĩnh vực</td><td colspan="3"><telerik:RadComboBox ID="rcbLinhVuc" runat="server" /></td></tr>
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
