<%@ Page Title="Xem trước văn bản phát hành" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.LTBPhatHanhPreview" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        <asp:LinkButton ID="hlBack" runat="server" OnClick="hlBack_Click">Quay lại</asp:LinkButton>
        <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Phát hành</asp:LinkButton>
        <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    </div>
    <table>
        <tr><td>Trích yếu:</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Trả lời văn bản đến:</td><td><asp:Label ID="lblTraLoiCongVan" runat="server" /></td></tr>
        <tr><td>Loại văn bản:</td><td><asp:Label ID="lblLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Số ký hiệu:</td><td><asp:Label ID="lblSoVanBan" runat="server" /></td></tr>
        <tr><td>Ghi chú:</td><td><asp:Label ID="lblYKien" runat="server" /></td></tr>
        <tr><td>Người ký:</td><td><asp:Label ID="lblTenLanhDao" runat="server" /></td></tr>
        <tr><td>Phòng soạn thảo:</td><td><asp:Label ID="lblPhongSoanThao" runat="server" /></td></tr>
        <tr><td>Ngày ban hành:</td><td><asp:Label ID="lblNgayPhatHanh" runat="server" /></td></tr>
        <tr><td>Hạn xử lý:</td><td><asp:Label ID="lblHanXuLy" runat="server" /></td></tr>
        <tr><td>Độ mật, độ khẩn:</td><td><asp:Label ID="lblMucMat" runat="server" />, <asp:Label ID="lblMucKhan" runat="server" /></td></tr>
        <tr><td>Hồi báo:</td><td><asp:CheckBox ID="cbIsHoiBao" runat="server" Enabled="false" /></td></tr>
        <tr><td>Nơi nhận khác:</td><td><asp:Label ID="lblNoiNhanKhac" runat="server" /></td></tr>
        <tr><td>Loại chỉ đạo:</td><td><asp:Label ID="lblLoaiChiDao" runat="server" /></td></tr>
        <tr><td>Loại nghiệp vụ:</td><td><asp:Label ID="lblLoaiNghiepVu" runat="server" /></td></tr>
        <tr><td>Lý do:</td><td><asp:Label ID="lblDocReason" runat="server" /></td></tr>
        <tr><td>Gửi kèm bản giấy:</td><td><asp:CheckBox ID="rcbIsPager" runat="server" Enabled="false" /></td></tr>
    </table>
    <div id="divThuHoi" runat="server">Văn bản thu hồi: <telerik:RadListBox ID="rlbThuHoi" runat="server" /></div>
    <div id="divThayThe" runat="server">Văn bản thay thế: <telerik:RadListBox ID="rlbChoiceThayThe" runat="server" /></div>
    <div>Đơn vị nhận liên thông: <telerik:RadListBox ID="rlbDVN" runat="server" /></div>
    <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
        <MasterTableView DataKeyNames="Id"><Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Tệp đính kèm" /></Columns></MasterTableView>
    </telerik:RadGrid>
    Nơi nhận nội bộ: <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" CheckBoxes="true" Enabled="false" />
</asp:Content>
