<%@ Page Title="Cập nhật văn bản nội bộ" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.VBMoiNhap_CapNhat" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Lưu</asp:LinkButton>
            <asp:LinkButton ID="hlCapNhatLuongXuLy" runat="server" OnClick="hlCNLXL_CapNhatLuongXuLy">Cập nhật luồng xử lý</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Loại:</td><td><asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal">
                    <asp:ListItem Text="Văn bản nội bộ" Value="0" Selected="True" /><asp:ListItem Text="Văn bản Đảng" Value="1" /></asp:RadioButtonList></td></tr>
                <tr><td>Số văn bản:</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td></tr>
                <tr><td>Số ký hiệu:</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td></tr>
                <tr><td>Sổ văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiSoVB" runat="server" /></td></tr>
                <tr><td>Ngày văn bản (*):</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
                <tr><td>Đơn vị gửi:</td><td><telerik:RadComboBox ID="rcbNoiGui" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbNoiGui_SelectedIndexChanged" /></td></tr>
                <tr><td>Hạn xử lý:</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" /></td></tr>
                <tr><td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
                <tr><td>Người ký:</td><td><telerik:RadComboBox ID="rcbNguoiKy" runat="server" /></td></tr>
                <tr><td>Trích yếu:</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td>Ghi chú:</td><td><asp:TextBox ID="txtGhiChu" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
                <tr><td>Tệp đính kèm:</td><td><telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                    <MasterTableView DataKeyNames="Id"><Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Tên tệp" />
                        <telerik:GridButtonColumn UniqueName="Xoa" CommandName="Delete" Text="Xóa" /></Columns></MasterTableView></telerik:RadGrid></td></tr>
                <tr><td>Thêm tệp:</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
            </table>
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
