<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.Popup.LuuTruCaNhan_Add" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        // The page method lists only the user's own categories.
        function requesting(sender, args) { args.get_context()["UserName"] = "<%= HttpUtility.JavaScriptStringEncode(User.Identity.Name) %>"; }
    </script>
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Lưu</asp:LinkButton></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Số văn bản</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Phân loại</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Lĩnh vực cá nhân (*)</td><td><telerik:RadAutoCompleteBox ID="racLinhVuc" runat="server" OnClientRequesting="requesting">
            <WebServiceSettings Path="/Popup/LuuTruCaNhan_Add.aspx" Method="GetLinhVucCaNhan" /></telerik:RadAutoCompleteBox></td></tr>
        <tr><td>Ghi chú</td><td><asp:TextBox ID="txtGhiChu" runat="server" TextMode="MultiLine" Width="400px" /></td></tr>
    </table>
</asp:Content>
