<%@ Page Title="Cập nhật luồng xử lý" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.VBMoiNhap_CapNhatLuongXuLy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Lưu luồng xử lý</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Loại:</td><td><asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
                    <asp:ListItem Text="Văn bản nội bộ" Value="0" Selected="True" /><asp:ListItem Text="Văn bản Đảng" Value="1" /></asp:RadioButtonList></td></tr>
                <tr><td>Loại văn bản:</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
                <tr><td>Số ký hiệu:</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
                <tr><td>Trích yếu:</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                <tr><td>Thông báo:</td><td><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn nội bộ" /> <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" /> <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" /></td></tr>
                <tr><td>Ý kiến:</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
                <tr><td>Đính kèm:</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
            </table>
            <table>
                <tr><td valign="top">
                    <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả các phòng" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
                    <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" OnNodeCheck="rtvUserByPhongBan_NodeCheck" />
                </td><td valign="top">
                    <telerik:RadButton ID="rbCD" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chỉ đạo" OnClick="rbCD_Click" />
                    <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chủ trì" OnClick="rdCT_Click" />
                    <telerik:RadButton ID="rdXLC" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Xử lý chính" OnClick="rdXLC_Click" />
                    <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Phối hợp" OnClick="rdPH_Click" />
                    <telerik:RadButton ID="rdpDeBiet" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Để biết" OnClick="rdpDeBiet_Click" /><br />
                    <asp:LinkButton ID="hlThemCB" runat="server" OnClick="hlThemCB_Click">Thêm vào luồng</asp:LinkButton>
                    <asp:LinkButton ID="hlXoaCB" runat="server" OnClick="hlXoaCB_Click">Xóa khỏi luồng</asp:LinkButton>
                    <asp:LinkButton ID="hlLamLai" runat="server" OnClick="hlLamLai_Click">Làm lại</asp:LinkButton>
                    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
                </td></tr>
            </table>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
