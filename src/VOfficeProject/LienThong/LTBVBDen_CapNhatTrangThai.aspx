<%@ Page Title="Cập nhật trạng thái văn bản liên thông" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.LienThong.LTBVBDen_CapNhatTrangThai" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Cập nhật</asp:LinkButton>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Đơn vị gửi:</td><td><asp:Label ID="lblDonViGui" runat="server" /></td></tr>
        <tr><td>Mã văn bản:</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Trích yếu:</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Trạng thái:</td><td><telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbTrangThaiXuLy_SelectedIndexChanged" /></td></tr>
        <tr><td>Mô tả:</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Phòng ban:</td><td><asp:TextBox ID="txtDepartment" runat="server" /></td></tr>
        <tr><td>Người xử lý:</td><td><asp:TextBox ID="txtStaff" runat="server" /></td></tr>
        <tr><td>Điện thoại:</td><td><asp:TextBox ID="txtMobile" runat="server" /></td></tr>
        <tr><td>Email:</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
    </table>
</asp:Content>
