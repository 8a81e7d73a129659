<%@ Page Title="Chi tiết văn bản nội bộ" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.VBTongHop_Xem" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            Trạng thái xử lý của tôi: <asp:Label ID="lblTrangThaiXuLy" runat="server" />
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Số văn bản:</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Số ký hiệu:</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Ngày văn bản:</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
                <tr><td>Đơn vị gửi:</td><td><telerik:RadComboBox ID="rcbNoiGui" runat="server" /></td></tr>
                <tr><td>Phân loại:</td><td><telerik:RadComboBox ID="rcbPhanLoai" runat="server" /></td></tr>
                <tr><td>Hạn xử lý:</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" /></td></tr>
                <tr><td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
                <tr><td>Trích yếu:</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" ReadOnly="true" /></td></tr>
                <tr><td>Người ký:</td><td><asp:TextBox ID="txtNguoiKy" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Chức danh:</td><td><asp:TextBox ID="txtChucDanh" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Thông báo:</td><td><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn nội bộ" /> <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" /> <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" /></td></tr>
                <tr><td>Tệp đính kèm:</td><td><telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource">
                    <MasterTableView DataKeyNames="Id"><Columns><telerik:GridTemplateColumn HeaderText="Tên tệp"><ItemTemplate><a href='<%# Eval("Path") %>' target="_blank"><%# Eval("Name") %></a></ItemTemplate></telerik:GridTemplateColumn></Columns></MasterTableView></telerik:RadGrid></td></tr>
                <tr><td>Thêm tệp:</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
            </table>
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
