<%@ Page Title="Chuyển xử lý" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDen_VBChuaGiaoXuLy_ChuyenXuLy" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click" Text="Chuyển xử lý" /></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Loại văn bản</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
        <tr><td>Số ký hiệu</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
    </table>
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs><telerik:RadTab Text="Chuyển xử lý" Selected="true" /><telerik:RadTab Text="Ký số" /></Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="pvChuyenXuLy" runat="server">
            <table>
                <tr><td>Sổ</td><td><asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
                    <asp:ListItem Text="Văn bản đến" Value="0" Selected="True" /><asp:ListItem Text="Văn bản Đảng" Value="1" /></asp:RadioButtonList></td></tr>
                <tr><td>Trạng thái của tôi</td><td><telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
                    <Items><telerik:RadComboBoxItem Text="Đang xử lý" /><telerik:RadComboBoxItem Text="Đã xử lý" /><telerik:RadComboBoxItem Text="Không xử lý" /></Items></telerik:RadComboBox></td></tr>
                <tr><td>Hạn xử lý</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" Enabled="false" /></td></tr>
                <tr><td>Ý kiến xử lý</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td>Tệp đính kèm</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" /></td></tr>
                <tr><td>Thông báo</td><td><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn nội bộ" /> <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" />
                    <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" />
                    <span id="divLienThong" runat="server"><asp:CheckBox ID="cbIsSyncLTB" runat="server" Text="Cập nhật trạng thái liên thông" Checked="true" /></span></td></tr>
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
                        <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" OnNodeClick="rtvLuongXuLy_NodeClick" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
                    </td>
                </tr>
            </table>
        </telerik:RadPageView>
        <telerik:RadPageView ID="pvKySo" runat="server">
            <div id="divKySo" runat="server">
                <table>
                    <tr><td>Nội dung phê duyệt</td><td><asp:TextBox ID="txtNoiDungPheDuyet" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
                    <tr><td>Tệp xem</td><td><telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" /></td></tr>
                    <tr><td>Tệp ký</td><td><telerik:RadComboBox ID="rcbFilesLstKySo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLstKySo_SelectedIndexChanged" /></td></tr>
                    <tr><td>Mã PIN</td><td><asp:TextBox ID="txtPIN" runat="server" TextMode="Password" /></td></tr>
                    <tr><td>Trang, vị trí</td><td><asp:TextBox ID="txtPageNum" runat="server" Text="1" Columns="3" /> x <asp:TextBox ID="txtSigX" runat="server" Columns="4" />
                        y <asp:TextBox ID="txtSigY" runat="server" Columns="4" /> trang <asp:TextBox ID="txtPageWidth" runat="server" Text="595" Columns="4" />
                        x <asp:TextBox ID="txtPageHeight" runat="server" Text="842" Columns="4" /></td></tr>
                    <tr><td></td><td><asp:Button ID="btnKySo" runat="server" Text="Ký số" OnClick="btnKySo_Click" /></td></tr>
                </table>
                <% if (urlx.Length > 0) { %><iframe src="<%: urlx %>" style="width:100%; height:400px"></iframe><% } %>
            </div>
            <div id="_signature" runat="server">
                Ký số trên máy: tệp <a id="signFile" href="<%: FileName %>"><%: FileName %></a>, số <%: DocNumber %>, ngày <%: IssuedDate %>, người ký <%: SignerInfo %>
                <input type="hidden" id="signUpload" value="<%: FileUploadHandler %>" />
                <% if (sigImageurl.Length > 0) { %><img src="<%: sigImageurl %>" alt="" /><% } %>
            </div>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
