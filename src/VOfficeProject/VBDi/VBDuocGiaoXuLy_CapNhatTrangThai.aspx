<%@ Page Title="Cập nhật trạng thái xử lý" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDi_VBDuocGiaoXuLy_CapNhatTrangThai" %>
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
    </table>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
</asp:Content>
