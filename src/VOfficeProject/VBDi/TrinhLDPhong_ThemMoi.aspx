<%@ Page Title="Thêm mới văn bản trình lãnh đạo phòng" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.TrinhLDPhong_ThemMoi" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/VBDi/VBDi.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="TimVBDen" runat="server" Title="Chọn văn bản đến" NavigateUrl="/VBDi/TrinhLDPhong_ChonVB.aspx" /></Windows>
    </telerik:RadWindowManager>
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Gửi lãnh đạo phòng</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Trả lời văn bản đến:</td><td><asp:CheckBox ID="chkIsTraLoiCongVan" runat="server" />
                    <asp:TextBox ID="txtTraLoiCongVan" runat="server" ReadOnly="true" />
                    <input type="button" value="Chọn văn bản đến" onclick="radopen(null, 'TimVBDen');" />
                    <asp:Button ID="btnTimVB" runat="server" Text="Tìm văn bản" OnClick="btnTimVB_Click" Visible="false" />
                    <asp:HiddenField ID="hdTraLoiCongVanList" runat="server" /><asp:HiddenField ID="hdTraLoiCongVanListOld" runat="server" /></td></tr>
                <tr><td>Trích yếu (*):</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
                <tr><td>Cấp ký:</td><td><telerik:RadComboBox ID="rcbCapKy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbCapKy_SelectedIndexChanged" /></td></tr>
                <tr><td>Phòng soạn thảo:</td><td><telerik:RadComboBox ID="rcbPhongSoanThao" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongSoanThao_SelectedIndexChanged" /></td></tr>
                <tr><td>Người ký:</td><td><telerik:RadComboBox ID="rcbLD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLD_SelectedIndexChanged" /></td></tr>
                <tr><td>Lãnh đạo phòng duyệt:</td><td><telerik:RadComboBox ID="rcbLDP" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLDP_SelectedIndexChanged" /></td></tr>
                <tr><td>Ý kiến:</td><td><asp:TextBox ID="txtYKien" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
                <tr><td>Đính kèm:</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
            </table>
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
