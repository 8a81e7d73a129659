<%@ Page Title="Vào sổ văn bản đến" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDen_VBChuaPhe_ThemMoi" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click" Text="Lưu và trình phê duyệt" /></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Sổ</td><td><asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
            <asp:ListItem Text="Văn bản đến" Value="0" /><asp:ListItem Text="Văn bản Đảng" Value="1" /></asp:RadioButtonList></td></tr>
        <tr><td>Số đến</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td></tr>
        <tr><td>Số ký hiệu</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Ngày văn bản</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
        <tr><td>Nơi gửi</td><td><telerik:RadAutoCompleteBox ID="racNoiGui" runat="server">
            <WebServiceSettings Path="VBChuaPhe_ThemMoi.aspx" Method="GetCoQuanGuiVB" /></telerik:RadAutoCompleteBox></td></tr>
        <tr><td>Hạn xử lý</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" /></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
        <tr><td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td></tr>
        <tr><td>Chức danh</td><td><asp:TextBox ID="txtChucDanh" runat="server" /></td></tr>
        <tr><td>Độ mật</td><td><telerik:RadComboBox ID="rcbMucMat" runat="server" /></td></tr>
        <tr><td>Độ khẩn</td><td><telerik:RadComboBox ID="rcbMucKhan" runat="server" /></td></tr>
        <tr><td>Tệp đính kèm</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" /></td></tr>
    </table>
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
        OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
</asp:Content>
