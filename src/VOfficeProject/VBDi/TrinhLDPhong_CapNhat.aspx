<%@ Page Title="Cập nhật văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDi_TrinhLDPhong_CapNhat" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="ChonVBDialog" runat="server" Title="Chọn văn bản đến" NavigateUrl="/VBDi/TrinhLDPhong_ChonVB.aspx" Width="900px" Height="550px" />
        </Windows>
    </telerik:RadWindowManager>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Lưu" OnClick="hlSubmit_Click" />
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <table>
        <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Cấp ký</td><td><telerik:RadComboBox ID="rcbCapKy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbCapKy_SelectedIndexChanged" /></td></tr>
        <tr><td>Phòng soạn thảo</td><td><telerik:RadComboBox ID="rcbPhongSoanThao" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongSoanThao_SelectedIndexChanged" /></td></tr>
        <tr><td>Người ký</td><td><telerik:RadComboBox ID="rcbLD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLD_SelectedIndexChanged" /></td></tr>
        <tr><td>Lãnh đạo phòng duyệt</td><td><telerik:RadComboBox ID="rcbLDP" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLDP_SelectedIndexChanged" /></td></tr>
        <tr><td>Ghi chú</td><td><asp:TextBox ID="txtYKien" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
        <tr><td>Trả lời văn bản đến</td><td>
            <asp:CheckBox ID="chkIsTraLoiCongVan" runat="server" Checked="true" />
            <asp:TextBox ID="txtTraLoiCongVan" runat="server" Columns="50" />
            <button type="button" onclick="radopen(null, 'ChonVBDialog'); return false;">Tìm VB</button>
            <asp:HiddenField ID="hdTraLoiCongVanList" runat="server" />
            <asp:HiddenField ID="hdTraLoiCongVanListOld" runat="server" /></td></tr>
        <tr><td>Tệp đính kèm</td><td>
            <telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" />
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp">
                            <ItemTemplate><a href='<%# Eval("Path") %>' target="_blank"><%# Eval("Name") %></a></ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Xóa" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid></td></tr>
        <tr><td>Luồng xử lý</td><td>
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                OnNodeDataBound="rtvLuongXuLy_NodeDataBound" /></td></tr>
    </table>
</asp:Content>
