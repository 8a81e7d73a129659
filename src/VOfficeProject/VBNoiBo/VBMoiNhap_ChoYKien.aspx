<%@ Page Title="Cho ý kiến" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.VBMoiNhap_ChoYKien" %>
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
                    <telerik:RadComboBoxItem Text="Đang xử lý" Value="Đang xử lý" /><telerik:RadComboBoxItem Text="Đã giao xử lý" Value="Đã giao xử lý" /><telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" />
                    <telerik:RadComboBoxItem Text="Không xử lý" Value="Không xử lý" /><telerik:RadComboBoxItem Text="Để biết" Value="Để biết" /></Items></telerik:RadComboBox></td></tr>
                <tr><td>Ý kiến:</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td>Đính kèm:</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
            </table>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
