<%@ Page Title="Cho ý kiến" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDen_VBChuaGiaoXuLy_ChoYKien" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click" Text="Cập nhật" /></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Loại văn bản</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
        <tr><td>Số ký hiệu</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Trạng thái của tôi</td><td><telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
            <Items><telerik:RadComboBoxItem Text="Đang xử lý" /><telerik:RadComboBoxItem Text="Đã giao xử lý" /><telerik:RadComboBoxItem Text="Đã xử lý" />
                <telerik:RadComboBoxItem Text="Không xử lý" /><telerik:RadComboBoxItem Text="Để biết" /></Items></telerik:RadComboBox></td></tr>
        <tr><td>Ý kiến</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
        <tr><td>Tệp đính kèm</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" /></td></tr>
    </table>
</asp:Content>
