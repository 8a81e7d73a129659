<%@ Page Title="Chuyển xử lý nhiều văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.VBChuaXuLy_ChuyenXuLyAll" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server" Orientation="Horizontal">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" Text="Chuyển xử lý" OnClick="hlSubmit_Click" />
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <telerik:RadGrid ID="rgVBList" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgVBList_NeedDataSource">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số, ký hiệu" />
                        <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
            <table>
                <tr><td>Trạng thái xử lý</td><td>
                    <telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
                        <Items>
                            <telerik:RadComboBoxItem Text="Đã giao xử lý" Value="Đã giao xử lý" />
                            <telerik:RadComboBoxItem Text="Đang xử lý" Value="Đang xử lý" />
                            <telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" />
                            <telerik:RadComboBoxItem Text="Không xử lý" Value="Không xử lý" />
                        </Items>
                    </telerik:RadComboBox></td></tr>
                <tr><td>Ý kiến</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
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
                        <telerik:RadButton ID="rdpDeBiet" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Để biết" Checked="true" /><br />
                        <asp:LinkButton ID="hlThemCB" runat="server" Text="Thêm" OnClick="hlThemCB_Click" />
                        <asp:LinkButton ID="hlXoaCB" runat="server" Text="Xóa" OnClick="hlXoaCB_Click" />
                        <asp:LinkButton ID="hlLamLai" runat="server" Text="Làm lại" OnClick="hlLamLai_Click" />
                    </td>
                    <td style="vertical-align:top">
                        <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                            OnNodeClick="rtvLuongXuLy_NodeClick" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
                    </td>
                </tr>
            </table>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
