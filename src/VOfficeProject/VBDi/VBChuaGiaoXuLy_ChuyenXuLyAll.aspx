<%@ Page Title="Chuyển xử lý văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDi_VBChuaGiaoXuLy_ChuyenXuLyAll" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Chuyển xử lý" OnClick="hlSubmit_Click" />
    <asp:LinkButton ID="hlLamLai" runat="server" Text="Làm lại" OnClick="hlLamLai_Click" />
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <telerik:RadGrid ID="rgVBList" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgVBList_NeedDataSource">
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" UniqueName="SoGhiSo" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" UniqueName="TrichYeu" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <table>
        <tr>
            <td style="vertical-align:top">
                <asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
                    <asp:ListItem Text="Cảng vụ" Value="0" Selected="True" />
                    <asp:ListItem Text="Đảng" Value="1" />
                </asp:RadioButtonList>
                <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
                <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" />
            </td>
            <td style="vertical-align:top">
                <telerik:RadButton ID="rbCD" runat="server" ToggleType="Radio" GroupName="LoaiXuLy" Text="Chỉ đạo" />
                <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="LoaiXuLy" Text="Chủ trì" />
                <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="LoaiXuLy" Text="Phối hợp" />
                <telerik:RadButton ID="rdXLC" runat="server" ToggleType="Radio" GroupName="LoaiXuLy" Text="Xử lý chính" />
                <br />
                <asp:LinkButton ID="hlThemCB" runat="server" Text="Thêm vào luồng &gt;&gt;" OnClick="hlThemCB_Click" />
                <asp:LinkButton ID="hlXoaCB" runat="server" Text="Xóa khỏi luồng" OnClick="hlXoaCB_Click" />
                <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                    OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnNodeClick="rtvLuongXuLy_NodeClick" />
            </td>
        </tr>
    </table>
    Trạng thái xử lý:
    <telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
        <Items>
            <telerik:RadComboBoxItem Text="Đang xử lý" Value="Đang xử lý" />
            <telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" />
            <telerik:RadComboBoxItem Text="Không xử lý" Value="Không xử lý" />
        </Items>
    </telerik:RadComboBox>
    <br />Ý kiến xử lý:<br />
    <asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="70" />
</asp:Content>
