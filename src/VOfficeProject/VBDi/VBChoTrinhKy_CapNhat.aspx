<%@ Page Title="Cập nhật văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.VBChoTrinhKy_CapNhat" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Cập nhật</asp:LinkButton>
        <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    </div>
    <table>
        <tr><td>Trả lời văn bản đến:</td><td><asp:TextBox ID="txtTraLoiCongVan" runat="server" ReadOnly="true" />
            <asp:Button ID="btnTimVB" runat="server" Text="Tìm văn bản" OnClick="btnTimVB_Click" Visible="false" /></td></tr>
        <tr><td>Trích yếu (*):</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
        <tr><td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Cấp ký:</td><td><telerik:RadComboBox ID="rcbCapKy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbCapKy_SelectedIndexChanged" /></td></tr>
        <tr><td>Phòng soạn thảo:</td><td><telerik:RadComboBox ID="rcbPhongSoanThao" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongSoanThao_SelectedIndexChanged" /></td></tr>
        <tr><td>Người ký:</td><td><telerik:RadComboBox ID="rcbLD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLD_SelectedIndexChanged" /></td></tr>
        <tr><td>Lãnh đạo phòng duyệt:</td><td><telerik:RadComboBox ID="rcbLDP" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLDP_SelectedIndexChanged" /></td></tr>
        <tr><td>Ý kiến:</td><td><asp:TextBox ID="txtYKien" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
        <tr><td>Thêm tệp:</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
    </table>
    <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
        <MasterTableView DataKeyNames="Id"><Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Tệp đính kèm" /><telerik:GridButtonColumn CommandName="Delete" Text="Xóa" /></Columns></MasterTableView>
    </telerik:RadGrid>
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
</asp:Content>
