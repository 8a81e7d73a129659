<%@ Page Title="Gửi văn bản lên Cục" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBKetNoiCuc.VBGuiCuc_ThemMoi" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Gửi" OnClick="hlSubmit_Click" />
    <table>
        <tr><td>Nơi gửi</td><td><telerik:RadComboBox ID="rcbNoiGui" runat="server" /></td></tr>
        <tr><td>Số văn bản gốc</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Ngày ban hành</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
        <tr><td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td></tr>
        <tr><td>Chức danh</td><td><asp:TextBox ID="txtChucDanh" runat="server" /></td></tr>
        <tr><td>Mức mật</td><td><telerik:RadComboBox ID="rcbMucMat" runat="server" /></td></tr>
        <tr><td>Mức khẩn</td><td><telerik:RadComboBox ID="rcbMucKhan" runat="server" /></td></tr>
        <tr><td>Tệp đính kèm (tối đa 3)</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
    </table>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
        OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
</asp:Content>
