<%@ Page Title="Cho ý kiến" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDi_VBChuaGiaoXuLy_ChoYKien" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
    <table>
        <tr><td>Loại văn bản</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
        <tr><td>Số ký hiệu</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Trạng thái xử lý</td><td>
            <telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
                <Items>
                    <telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" />
                    <telerik:RadComboBoxItem Text="Để biết" Value="Để biết" />
                </Items>
            </telerik:RadComboBox></td></tr>
        <tr><td>Ý kiến xử lý</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
        <tr><td>Gửi tin nhắn</td><td><telerik:RadComboBox ID="rcbGuiTinNhan" runat="server" /></td></tr>
        <tr><td>Tệp đính kèm</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
    </table>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
</asp:Content>
