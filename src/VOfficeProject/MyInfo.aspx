<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.MyInfo" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server">
    <script type="text/javascript">
        // Saving closes the dialog it was opened in; opened as a page from the menu, it shows the saved data again.
        function CloseAndRebind() { var w = GetRadWindow(); if (w) w.close(); else location.replace(location.href); }
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Thông tin cá nhân</h3>
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Lưu</asp:LinkButton></div>
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs>
            <telerik:RadTab Text="Thông tin" Selected="true" />
            <telerik:RadTab Text="Ký số" />
        </Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            <table>
                <tr><td>Tài khoản</td><td><asp:TextBox ID="txtTenTaiKhoan" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Tên người dùng (*)</td><td><asp:TextBox ID="txtTenNguoiDung" runat="server" /></td></tr>
                <tr><td>Họ đệm</td><td><asp:TextBox ID="txtHoDem" runat="server" /></td></tr>
                <tr><td>Tên</td><td><asp:TextBox ID="txtTen" runat="server" /></td></tr>
                <tr><td>Ngày sinh</td><td><telerik:RadDatePicker ID="rdpSinhNhat" runat="server" /></td></tr>
                <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
                <tr><td>Điện thoại di động</td><td><asp:TextBox ID="txtDT" runat="server" /></td></tr>
                <tr><td>Địa chỉ</td><td><asp:TextBox ID="txtDiaChi" runat="server" /></td></tr>
                <tr><td>Mô tả</td><td><asp:TextBox ID="txtMoTa" runat="server" TextMode="MultiLine" /></td></tr>
            </table>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView1" runat="server">
            <table>
                <tr><td>Tài khoản ký số</td><td><asp:TextBox ID="txtTaiKhoanKySo" runat="server" /></td></tr>
                <tr><td>Ảnh chữ ký</td><td><telerik:RadAsyncUpload ID="ruFileInput" runat="server" /><asp:Image ID="imgSig" runat="server" Height="80px" /></td></tr>
                <tr><td>Ảnh ký duyệt</td><td><telerik:RadAsyncUpload ID="ruFileInputKyDuyet" runat="server" /><asp:Image ID="imgSigKyDuyet" runat="server" Height="80px" /></td></tr>
            </table>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
