<%@ Page Title="Văn bản đi trả lại theo dõi" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBTdoi_VBDiTraLai" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <div>Văn bản đến: <a href="/VBTdoi/VBDenChuaTrinhDuyet.aspx">Chờ ý kiến</a> | <a href="/VBTdoi/VBDenDangXuLy.aspx">Đang xử lý</a> |
        <a href="/VBTdoi/VBDenDaPhe.aspx">Đã kết thúc</a> | <a href="/VBTdoi/VBDenTatCa.aspx">Tất cả</a>.
        Văn bản đi: <a href="/VBTdoi/VBDiDaTrinhKy.aspx">Đã trình ký</a> | <a href="/VBTdoi/VBDiDaKy.aspx">Đã ký</a> |
        <a href="/VBTdoi/VBDiDaPhatHanh.aspx">Đã phát hành</a> | <a href="/VBTdoi/VBDiTraLai.aspx">Trả lại</a> | <a href="/VBTdoi/VBDiDaTatCa.aspx">Tất cả</a></div>
    <h3>Văn bản đi trả lại theo dõi</h3>
    <div>
        <asp:LinkButton ID="hlKetThuc" runat="server" OnClick="hlKetThuc_Click" Text="Kết thúc" />
        <asp:TextBox ID="txtSearchKey" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
        OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" Text="Theo dõi" />
                <telerik:GridImageColumn UniqueName="ct" />
                <telerik:GridBoundColumn DataField="SoVBDi" HeaderText="Số đi" />
                <telerik:GridBoundColumn DataField="SoVanBanGoc" HeaderText="Số ký hiệu" />
                <telerik:GridBoundColumn DataField="NgayKhoiThao" HeaderText="Ngày" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="LoaiVanBan" HeaderText="Loại văn bản" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="NoiBanHanh" HeaderText="Đơn vị soạn thảo" />
                <telerik:GridBoundColumn DataField="NguoiKy" HeaderText="Người ký" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs><telerik:RadTab Text="Thông tin" Selected="true" /><telerik:RadTab Text="Ý kiến xử lý" /><telerik:RadTab Text="Nhật ký" /></Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            <table>
                <tr><td>Ngày</td><td><asp:Label ID="lblNgayKhoiThao" runat="server" /></td></tr>
                <tr><td>Loại văn bản</td><td><asp:Label ID="lblLoaiVanBan" runat="server" /></td></tr>
                <tr><td>Lãnh đạo ký</td><td><asp:Label ID="lblLanhDao" runat="server" /></td></tr>
                <tr><td>Đơn vị soạn thảo</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
                <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                <tr><td>Tệp đính kèm</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
            </table>
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick">
                <ContextMenus>
                    <telerik:RadTreeViewContextMenu ID="YKienContextMenu" runat="server">
                        <Items><telerik:RadMenuItem Text="Chuyển xử lý" Value="Chuyển xử lý" /><telerik:RadMenuItem Text="Cho ý kiến" Value="Cho ý kiến" /></Items>
                    </telerik:RadTreeViewContextMenu>
                    <telerik:RadTreeViewContextMenu ID="PheDuyetContextMenu" runat="server">
                        <Items><telerik:RadMenuItem Text="Chuyển xử lý" Value="Chuyển xử lý" /></Items>
                    </telerik:RadTreeViewContextMenu>
                </ContextMenus>
            </telerik:RadTreeView>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView1" runat="server">
            <telerik:RadListView ID="rlvYKienXuLy" runat="server" OnNeedDataSource="rlvYKienXuLy_NeedDataSource">
                <ItemTemplate><p><b><%# HttpUtility.HtmlEncode(Eval("User")) %></b> (<%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>): <%# HttpUtility.HtmlEncode(Eval("Title")) %></p><%# Eval("Body") %><%# Eval("ATT") %></ItemTemplate>
            </telerik:RadListView>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView2" runat="server">
            <telerik:RadListView ID="rlvNhatKy" runat="server" OnNeedDataSource="rlvNhatKy_NeedDataSource">
                <ItemTemplate><p><b><%# HttpUtility.HtmlEncode(Eval("User")) %></b> (<%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>): <%# HttpUtility.HtmlEncode(Eval("Title")) %><br /><%# HttpUtility.HtmlEncode(Eval("Body")) %></p><%# Eval("ATT") %><%# Eval("NhomXuLy") %></ItemTemplate>
            </telerik:RadListView>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
