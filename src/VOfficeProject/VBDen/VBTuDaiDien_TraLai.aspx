<%@ Page Title="Trả lại văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.VBTuDaiDien_TraLai" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server" Orientation="Horizontal">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" Text="Trả lại" OnClick="hlSubmit_Click" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Số văn bản gốc</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
                <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                <tr><td>Loại văn bản</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
                <tr><td>Lý do trả lại</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
            </table>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
