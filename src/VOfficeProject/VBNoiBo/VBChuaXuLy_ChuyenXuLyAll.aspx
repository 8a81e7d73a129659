<%@ Page Title="Chuyển xử lý các văn bản đã chọn" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.VBChuaXuLy_ChuyenXuLyAll" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Chuyển xử lý</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
            <telerik:RadGrid ID="rgVBList" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgVBList_NeedDataSource">
                <MasterTableView DataKeyNames="Id"><Columns><telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" /><telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" /></Columns></MasterTableView>
            </telerik:RadGrid>
            <table>
                <tr><td>Trạng thái của tôi:</td><td><telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server"><Items>
                    <telerik:RadComboBoxItem Text="Đang xử lý" Value="Đang xử lý" /><telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" /><telerik:RadComboBoxItem Text="Không xử lý" Value="Không xử lý" /></Items></telerik:RadComboBox></td></tr>
                <tr><td>Ý kiến:</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
            </table>
            <table>
                <tr><td valign="top">
                    <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả các phòng" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
                    <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" />
                </td><td valign="top">
                    <telerik:RadButton ID="rbCD" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chỉ đạo" />
                    <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chủ trì" OnClick="rdCT_Click" />
                    <telerik:RadButton ID="rdXLC" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Xử lý chính" />
                    <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Phối hợp" />
                    <telerik:RadButton ID="rdpDeBiet" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Để biết" /><br />
                    <asp:LinkButton ID="hlThemCB" runat="server" OnClick="hlThemCB_Click">Thêm vào luồng</asp:LinkButton>
                    <asp:LinkButton ID="hlXoaCB" runat="server" OnClick="hlXoaCB_Click">Xóa khỏi luồng</asp:LinkButton>
                    <asp:LinkButton ID="hlLamLai" runat="server" OnClick="hlLamLai_Click">Làm lại</asp:LinkButton>
                    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnNodeClick="rtvLuongXuLy_NodeClick" />
                </td></tr>
            </table>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
