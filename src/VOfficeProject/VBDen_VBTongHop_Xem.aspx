<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen_VBTongHop_Xem" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Cập nhật</asp:LinkButton> Trạng thái của bạn: <asp:Label ID="lblTrangThaiXuLy" runat="server" /></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <table>
        <tr><td>Số đến (*)</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td><td>Số, ký hiệu gốc (*)</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Ngày văn bản (*)</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td><td>Nơi gửi</td><td><telerik:RadComboBox ID="rcbNoiGui" runat="server" /></td></tr>
        <tr><td>Phân loại</td><td><telerik:RadComboBox ID="rcbPhanLoai" runat="server" /></td><td>Hạn xử lý</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" /></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td><td>Độ mật, độ khẩn</td><td><telerik:RadComboBox ID="rcbMucMat" runat="server" /> <telerik:RadComboBox ID="rcbMucKhan" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td colspan="3"><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Width="600px" /></td></tr>
        <tr><td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td><td>Chức danh</td><td><asp:TextBox ID="txtChucDanh" runat="server" /></td></tr>
        <tr><td>Thông báo</td><td colspan="3"><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn" /> <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" /> <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" /></td></tr>
        <tr><td>Đính kèm</td><td colspan="3"><telerik:RadAsyncUpload ID="rauFiles" runat="server" />
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp đính kèm">
                            <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Path") %>' Text='<%# Eval("Name") %>' Target="_blank" /></ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Xóa" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid></td></tr>
        <tr><td>Luồng xử lý</td><td colspan="3"><telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataTextField="Title" DataValueField="NodeID" DataFieldID="NodeID" DataFieldParentID="ParentNode" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" /></td></tr>
    </table>
</asp:Content>
