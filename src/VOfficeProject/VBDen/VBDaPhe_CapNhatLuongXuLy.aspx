<%@ Page Title="Cập nhật luồng xử lý" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDen_VBDaPhe_CapNhatLuongXuLy" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click" Text="Cập nhật" /></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Loại văn bản</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
        <tr><td>Số ký hiệu</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Sổ</td><td><asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
            <asp:ListItem Text="Văn bản đến" Value="0" Selected="True" /><asp:ListItem Text="Văn bản Đảng" Value="1" /></asp:RadioButtonList></td></tr>
        <tr><td>Ghi chú</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
        <tr><td>Tệp đính kèm</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" /></td></tr>
        <tr><td>Thông báo</td><td><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn nội bộ" /> <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" />
            <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" /> <asp:CheckBox ID="cbIsSyncLTB" runat="server" Text="Cập nhật trạng thái liên thông" /></td></tr>
    </table>
    <table style="width:100%">
        <tr>
            <td style="vertical-align:top; width:40%">
                <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
                <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" />
            </td>
            <td style="vertical-align:top">
                <div>
                    <telerik:RadButton ID="rcbPD" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Phê duyệt" />
                    <telerik:RadButton ID="rbCD" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chỉ đạo" OnClick="rbCD_Click" />
                    <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chủ trì" OnClick="rdCT_Click" />
                    <telerik:RadButton ID="rdXLC" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Xử lý chính" OnClick="rdXLC_Click" />
                    <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Phối hợp" OnClick="rdPH_Click" />
                    <telerik:RadButton ID="rdpDeBiet" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Để biết" OnClick="rdpDeBiet_Click" />
                </div>
                <div>
                    <asp:LinkButton ID="hlThemCB" runat="server" OnClick="hlThemCB_Click" Text="Thêm cán bộ" /> |
                    <asp:LinkButton ID="hlXoaCB" runat="server" OnClick="hlXoaCB_Click" Text="Xóa" /> |
                    <asp:LinkButton ID="hlLamLai" runat="server" OnClick="hlLamLai_Click" Text="Làm lại" />
                </div>
                <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                    OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
            </td>
        </tr>
    </table>
</asp:Content>
