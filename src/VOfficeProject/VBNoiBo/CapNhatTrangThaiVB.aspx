<%@ Page Title="Cập nhật trạng thái xử lý" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.CapNhatTrangThaiVB" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Cập nhật</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Loại văn bản:</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
                <tr><td>Số ký hiệu:</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
                <tr><td>Trích yếu:</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                <tr><td>Trạng thái xử lý:</td><td><telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server"><Items>
                    <telerik:RadComboBoxItem Text="Đang xử lý" Value="Đang xử lý" /><telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" /><telerik:RadComboBoxItem Text="Để biết" Value="Để biết" /></Items></telerik:RadComboBox></td></tr>
            </table>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
