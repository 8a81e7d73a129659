<%@ Page Title="Văn bản đã ký" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDi.VBDaKy_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Văn bản đã ký</h3>
    <asp:LinkButton ID="hlBack" runat="server" Text="Quay lại" OnClick="hlBack_Click" />
    <asp:LinkButton ID="lnkLaySo" runat="server" Text="Lấy số, phát hành" OnClick="lnkLaySo_Click" Visible="false" />
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs><telerik:RadTab Text="Thông tin" Selected="true" /><telerik:RadTab Text="Xem văn bản" /><telerik:RadTab Text="Ý kiến xử lý" /><telerik:RadTab Text="Nhật ký" /></Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            Ngày khởi thảo: <asp:Label ID="lblNgayKhoiThao" runat="server" /><br />
            Loại văn bản: <asp:Label ID="lblLoaiVanBan" runat="server" /><br />
            Lãnh đạo ký: <asp:Label ID="lblLanhDao" runat="server" /><br />
            Đơn vị soạn thảo: <asp:Label ID="lblNoiBanHanh" runat="server" /><br />
            Trích yếu: <asp:Label ID="lblTrichYeu" runat="server" /><br />
            Đính kèm: <asp:Label ID="lblDinhKem" runat="server" /><br />
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick">
                <ContextMenus>
                    <telerik:RadTreeViewContextMenu ID="PheDuyetContextMenu"><Items><telerik:RadMenuItem Text="Chuyển xử lý" Value="Chuyển xử lý" /></Items></telerik:RadTreeViewContextMenu>
                    <telerik:RadTreeViewContextMenu ID="YKienContextMenu"><Items><telerik:RadMenuItem Text="Cho ý kiến" Value="Cho ý kiến" /></Items></telerik:RadTreeViewContextMenu>
                </ContextMenus>
            </telerik:RadTreeView>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView3" runat="server">
            <telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" />
            <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
                <% if (url != "") { %><a href="<%= url %>" target="_blank">Mở tệp</a> | <a href="Download.aspx?id=<%= rcbFilesLst.SelectedValue %>">Tải về</a><br /><iframe src="<%= url %>" style="width:100%;height:480px"></iframe><% } %>
            </telerik:RadCodeBlock>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView1" runat="server">
            <telerik:RadListView ID="rlvYKienXuLy" runat="server" OnNeedDataSource="rlvYKienXuLy_NeedDataSource">
                <ItemTemplate>
                    <div class="item"><b><%# Eval("STT") %>. <%# HttpUtility.HtmlEncode(Eval("User")) %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %> - <%# HttpUtility.HtmlEncode(Eval("Title")) %><%# Eval("Body") %><%# Eval("ATT") %></div>
                </ItemTemplate>
            </telerik:RadListView>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView2" runat="server">
            <telerik:RadListView ID="rlvNhatKy" runat="server" OnNeedDataSource="rlvNhatKy_NeedDataSource">
                <ItemTemplate>
                    <div class="item"><b><%# Eval("STT") %>. <%# HttpUtility.HtmlEncode(Eval("User")) %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %> - <%# HttpUtility.HtmlEncode(Eval("Title")) %>: <%# HttpUtility.HtmlEncode(Eval("Body")) %><%# Eval("NguoiChuTri") %><%# Eval("ATT") %><%# Eval("NhomXuLy") %></div>
                </ItemTemplate>
            </telerik:RadListView>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
