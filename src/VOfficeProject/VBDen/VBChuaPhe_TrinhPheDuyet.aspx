<%@ Page Title="Trình phê duyệt" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.VBChuaPhe_TrinhPheDuyet" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Trình phê duyệt" OnClick="hlSubmit_Click" />
    <table>
        <tr><td>Số văn bản gốc</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Loại văn bản</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
        <tr><td>Lãnh đạo phê duyệt</td><td><telerik:RadComboBox ID="rcbLD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLD_SelectedIndexChanged" /></td></tr>
        <tr><td>Tệp ký số</td><td><telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" /></td></tr>
    </table>
    <%-- The signing tool on the user's machine signs FileName as SignerInfo and posts the result to FileUploadHandler. --%>
    <div id="kyso" data-file="<%: FileName %>" data-upload="<%: FileUploadHandler %>" data-signer="<%: SignerInfo %>" data-number="<%: DocNumber %>" data-date="<%: IssuedDate %>">
        <a href="<%: FileName %>" target="_blank"><%: FileName %></a>
    </div>
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
        OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
</asp:Content>
