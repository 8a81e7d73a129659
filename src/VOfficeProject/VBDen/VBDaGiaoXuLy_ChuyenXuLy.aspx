<%@ Page Title="Chuyển xử lý" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDen_VBDaGiaoXuLy_ChuyenXuLy" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click" Text="Chuyển xử lý" /></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Loại văn bản</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
        <tr><td>Số ký hiệu</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Tệp đính kèm</td><td>
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource">
                <MasterTableView DataKeyNames="Id"><Columns>
                    <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp">
                        <ItemTemplate><asp:HyperLink ID="hlFile" runat="server" Target="_blank" NavigateUrl='<%# Eval("Path") %>' Text='<%# Eval("Name") %>' /></ItemTemplate>
                    </telerik:GridTemplateColumn>
                </Columns></MasterTableView>
            </telerik:RadGrid></td></tr>
        <tr><td>Sổ</td><td><asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
            <asp:ListItem Text="Văn bản đến" Value="0" Selected="True" /><asp:ListItem Text="Văn bản Đảng" Value="1" /></asp:RadioButtonList></td></tr>
        <tr><td>Trạng thái của tôi</td><td><telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
            <Items><telerik:RadComboBoxItem Text="Đang xử lý" /><telerik:RadComboBoxItem Text="Đã xử lý" /><telerik:RadComboBoxItem Text="Để biết" /></Items></telerik:RadComboBox></td></tr>
        <tr><td>Hạn xử lý</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" Enabled="false" /></td></tr>
        <tr><td>Ý kiến xử lý</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
        <tr><td>Tệp đính kèm mới</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" /></td></tr>
        <tr><td>Thông báo</td><td><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn nội bộ" /> <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" />
            <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" /></td></tr>
    </table>
    <table style="width:100%">
        <tr>
            <td style="vertical-align:top; width:40%">
                <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
                <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" OnNodeDataBound="rtvUserByPhongBan_NodeDataBound" />
            </td>
            <td style="vertical-align:top">
                <div>
                    <telerik:RadButton ID="rbCD" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chỉ đạo" />
                    <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chủ trì" OnClick="rdCT_Click" />
                    <telerik:RadButton ID="rdXLC" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Xử lý chính" Checked="true" />
                    <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Phối hợp" />
                    <telerik:RadButton ID="rdpDeBiet" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Để biết" />
                </div>
                <div>
                    <asp:LinkButton ID="hlThemCB" runat="server" OnClick="hlThemCB_Click" Text="Thêm cán bộ" /> |
                    <asp:LinkButton ID="hlXoaCB" runat="server" OnClick="hlXoaCB_Click" Text="Xóa" /> |
                    <asp:LinkButton ID="hlLamLai" runat="server" OnClick="hlLamLai_Click" Text="Làm lại" />
                </div>
                <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                    OnNodeClick="rtvLuongXuLy_NodeClick" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
            </td>
        </tr>
    </table>
</asp:Content>
