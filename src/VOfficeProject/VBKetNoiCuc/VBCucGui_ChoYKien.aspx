<%@ Page Title="Cho ý kiến" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBKetNoiCuc.VBCucGui_ChoYKien" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server" Orientation="Horizontal">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" Text="Gửi ý kiến" OnClick="hlSubmit_Click" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Số văn bản gốc</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
                <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                <tr><td>Trạng thái xử lý</td><td>
                    <telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
                        <Items>
                            <telerik:RadComboBoxItem Text="Đang xử lý" Value="Đang xử lý" />
                            <telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" />
                            <telerik:RadComboBoxItem Text="Trả lại" Value="Trả lại" />
                        </Items>
                    </telerik:RadComboBox></td></tr>
                <tr><td>Ý kiến</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></td></tr>
                <tr><td>Tệp đính kèm</td><td>
                    <telerik:RadCodeBlock ID="rad_block" runat="server" />
                    <telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" MaxFileInputsCount="3" /></td></tr>
            </table>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
