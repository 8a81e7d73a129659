<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="Popup_ChiTietVBDen" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Trạng thái xử lý</td><td><asp:Label ID="lblTrangThaiXuLy" runat="server" /></td></tr>
        <tr><td>Số đến</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Số văn bản gốc</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Ngày ban hành</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" Enabled="false" /></td></tr>
        <tr><td>Nơi gửi</td><td><telerik:RadComboBox ID="rcbNoiGui" runat="server" Enabled="false" AppendDataBoundItems="true">
            <Items><telerik:RadComboBoxItem Text="" Value="" Selected="true" /></Items>
        </telerik:RadComboBox></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" Enabled="false" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" ReadOnly="true" Width="500px" /></td></tr>
        <tr><td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" ReadOnly="true" /> Chức danh <asp:TextBox ID="txtChucDanh" runat="server" ReadOnly="true" /></td></tr>
        <tr><td>Độ khẩn</td><td><telerik:RadComboBox ID="rcbMucKhan" runat="server" Enabled="false" /> Độ mật <telerik:RadComboBox ID="rcbMucMat" runat="server" Enabled="false" /></td></tr>
        <tr><td>Phân loại</td><td><telerik:RadComboBox ID="rcbPhanLoai" runat="server" Enabled="false" /></td></tr>
        <tr><td>Hạn xử lý</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" Enabled="false" /></td></tr>
    </table>
    <h4>Luồng xử lý</h4>
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
    <h4>Tệp đính kèm</h4>
    <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridTemplateColumn HeaderText="Tệp">
                    <ItemTemplate><a href="<%# Eval("Path") %>" target="_blank"><%# Eval("Name") %></a></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridButtonColumn CommandName="Delete" Text="Xóa" UniqueName="Xoa" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
