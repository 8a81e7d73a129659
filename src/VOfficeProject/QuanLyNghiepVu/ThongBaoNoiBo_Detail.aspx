<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.QuanLyNghiepVu.ThongBaoNoiBo_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Tiêu đề (*)</td><td><asp:TextBox ID="txtTieuDe" runat="server" Width="500px" /></td></tr>
        <tr><td>Nội dung</td><td><asp:TextBox ID="txtNoiDung" runat="server" TextMode="MultiLine" Rows="8" Width="500px" /></td></tr>
        <tr><td>Từ ngày (*)</td><td><telerik:RadDatePicker ID="rdpTuNgay" runat="server" /> đến ngày (*) <telerik:RadDatePicker ID="rdpDenNgay" runat="server" /></td></tr>
        <tr><td>Trạng thái</td><td><telerik:RadComboBox ID="rcbTrangThai" runat="server">
            <Items>
                <telerik:RadComboBoxItem Text="Chưa phát hành" Value="0" Selected="true" />
                <telerik:RadComboBoxItem Text="Đã phát hành" Value="2" />
                <telerik:RadComboBoxItem Text="Đã hủy" Value="1" />
            </Items>
        </telerik:RadComboBox></td></tr>
    </table>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <div><asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" /></div>
</asp:Content>
