<%@ Page Title="Văn bản liên thông" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDen.LienThongDetail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Văn bản liên thông</h3>
    <asp:LinkButton ID="hlBack" runat="server" Text="Quay lại" OnClick="hlBack_Click" />
    <asp:LinkButton ID="hlVaoSo" runat="server" Text="Vào sổ" OnClick="hlVaoSo_Click" />
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs><telerik:RadTab Text="Thông tin" Selected="true" /><telerik:RadTab Text="Nhật ký" /></Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            Số, ký hiệu: <asp:Label ID="lblSoVanBanGoc" runat="server" /><br />
            Ngày văn bản: <asp:Label ID="lblNgayBanHanh" runat="server" /><br />
            Ngày nhận: <asp:Label ID="lblNgayNhan" runat="server" /><br />
            Nơi ban hành: <asp:Label ID="lblNoiBanHanh" runat="server" /><br />
            Trích yếu: <asp:Label ID="lblTrichYeu" runat="server" /><br />
            Loại văn bản: <asp:Label ID="lblLoaiCongVan" runat="server" /><br />
            Đính kèm: <asp:Label ID="lblDinhKem" runat="server" /><br />
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                OnNodeDataBound="rtvLuongXuLy_NodeDataBound">
                <ContextMenus>
                    <telerik:RadTreeViewContextMenu ID="PheDuyetContextMenu"><Items><telerik:RadMenuItem Text="Chuyển xử lý" Value="Chuyển xử lý" /></Items></telerik:RadTreeViewContextMenu>
                    <telerik:RadTreeViewContextMenu ID="YKienContextMenu"><Items><telerik:RadMenuItem Text="Cho ý kiến" Value="Cho ý kiến" /></Items></telerik:RadTreeViewContextMenu>
                </ContextMenus>
            </telerik:RadTreeView>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView1" runat="server">
            <telerik:RadListView ID="rlvNhatKy" runat="server">
                <ItemTemplate>
                    <div class="item"><b><%# Eval("STT") %>. <%# HttpUtility.HtmlEncode(Eval("User")) %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %> - <%# HttpUtility.HtmlEncode(Eval("Title")) %>: <%# HttpUtility.HtmlEncode(Eval("Body")) %><%# Eval("NguoiChuTri") %><%# Eval("ATT") %><%# Eval("NhomXuLy") %></div>
                </ItemTemplate>
            </telerik:RadListView>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
