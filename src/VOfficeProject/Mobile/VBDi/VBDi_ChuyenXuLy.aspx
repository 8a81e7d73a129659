<%@ Page Title="Chuyển xử lý văn bản đi" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDi.VBDi_ChuyenXuLy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Chuyển xử lý văn bản đi</h3>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Chuyển xử lý" OnClick="hlSubmit_Click" /> | <asp:LinkButton ID="hlClose" runat="server" Text="Quay lại" OnClick="hlClose_Click" />
    <br /><asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
    <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
    <div>
            Loại văn bản: <asp:Label ID="lblPhanLoai" runat="server" /><br />
            Số, ký hiệu: <asp:Label ID="lblSoVanBanGoc" runat="server" /><br />
            Trích yếu: <asp:Label ID="lblTrichYeu" runat="server" /><br />
            Trạng thái của tôi: <asp:DropDownList ID="rcbTrangThaiXuLy" runat="server">
                <asp:ListItem Text="Đã giao xử lý" /><asp:ListItem Text="Đang xử lý" /><asp:ListItem Text="Đã xử lý" /><asp:ListItem Text="Để biết" />
            </asp:DropDownList><br />
            Ý kiến: <asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" /><br />
            Khối: <asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
                <asp:ListItem Text="Chính quyền" Value="0" Selected="True" /><asp:ListItem Text="Đảng" Value="1" />
            </asp:RadioButtonList>
            Vai trò của người được chọn:
            <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chủ trì" />
            <telerik:RadButton ID="rbCD" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chỉ đạo" />
            <telerik:RadButton ID="rdXLC" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Xử lý chính" />
            <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Phối hợp" />
            <telerik:RadButton ID="rdpDeBiet" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Để biết" /><br />
            <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả các phòng (để biết)" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
            <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" OnNodeCheck="rtvUserByPhongBan_NodeCheck" OnNodeDataBound="rtvUserByPhongBan_NodeDataBound" OnNodeClick="rtvUserByPhongBan_NodeClick" />
    </div>
</asp:Content>
