<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi_VBChuaGiaoXuLy_ChuyenXuLy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Chuyển xử lý</asp:LinkButton></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Số, ký hiệu</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td><td>Phân loại</td><td><asp:Label ID="lblPhanLoai" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td colspan="3"><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Đính kèm</td><td colspan="3">
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp đính kèm">
                            <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Path") %>' Text='<%# Eval("Name") %>' Target="_blank" /></ItemTemplate>
                        </telerik:GridTemplateColumn>
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
            <telerik:RadAsyncUpload ID="rauFiles" runat="server" /></td></tr>
        <tr><td>Trạng thái</td><td><telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
                <Items>
                    <telerik:RadComboBoxItem Text="Đã giao xử lý" Value="1" Selected="true" />
                    <telerik:RadComboBoxItem Text="Đã xử lý" Value="2" />
                    <telerik:RadComboBoxItem Text="Không xử lý" Value="3" />
                </Items>
            </telerik:RadComboBox></td>
            <td>Thông báo</td><td><asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn" /> <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" /> <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" /></td></tr>
        <tr><td>Ý kiến xử lý</td><td colspan="3"><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Width="600px" /></td></tr>
    </table>
    <table>
        <tr>
            <td style="vertical-align:top">
                <asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
                    <asp:ListItem Text="Chính quyền" Value="0" Selected="True" />
                    <asp:ListItem Text="Đảng" Value="1" />
                </asp:RadioButtonList>
                <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
                <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" />
            </td>
            <td style="vertical-align:top">
                <telerik:RadButton ID="rbCD" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chỉ đạo" />
                <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chủ trì" OnClick="rdCT_Click" />
                <telerik:RadButton ID="rdXLC" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Xử lý chính" />
                <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Phối hợp" />
                <telerik:RadButton ID="rdpDeBiet" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Để biết" Checked="true" />
                <div>
                    <asp:LinkButton ID="hlThemCB" runat="server" OnClick="hlThemCB_Click">Thêm</asp:LinkButton>
                    <asp:LinkButton ID="hlXoaCB" runat="server" OnClick="hlXoaCB_Click">Xóa</asp:LinkButton>
                    <asp:LinkButton ID="hlLamLai" runat="server" OnClick="hlLamLai_Click">Làm lại</asp:LinkButton>
                </div>
            </td>
            <td style="vertical-align:top">
                <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataTextField="Title" DataValueField="NodeID" DataFieldID="NodeID" DataFieldParentID="ParentNode"
                    OnNodeClick="rtvLuongXuLy_NodeClick" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
            </td>
        </tr>
    </table>
</asp:Content>
