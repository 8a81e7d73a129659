<%@ Page Title="VB trả lại" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.VBTraLai" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/VBDi/VBDi.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="mnu" runat="server">
        <asp:HyperLink ID="hlCapNhat" runat="server" Visible="false" NavigateUrl="#" onclick="return openOnSelected('/VBDi/VBChoTrinhKy_CapNhat.aspx','EditDialog');">Cập nhật</asp:HyperLink>
        <telerik:RadCodeBlock ID="RadCodeBlock3" runat="server">
            <asp:LinkButton ID="lnkTrinhKy" runat="server" Visible="false" OnClientClick="return openOnSelected('/VBDi/TrinhLDPhong_TrinhKy.aspx','TrinhKyDialog');">Trình ký</asp:LinkButton>
            <asp:LinkButton ID="lnkDeNghiPhatHanh" runat="server" Visible="false" OnClientClick="return openOnSelected('/VBDi/TrinhLDPhong_DeNghiPhatHanh.aspx','PhatHanhDialog');">Đề nghị phát hành</asp:LinkButton>
            <asp:LinkButton ID="lnkDeNghiTrinhKy" runat="server" Visible="false" OnClientClick="return openOnSelected('/VBDi/TrinhLDPhong_DeNghiPhatHanh.aspx','DeNghiTrinhKyDialog');">Đề nghị trình ký</asp:LinkButton>
            <asp:LinkButton ID="lnkChuyenPhatHanh" runat="server" OnClick="lnkChuyenPhatHanh_Click" OnClientClick="return confirm('Chuyển phát hành văn bản?');">Chuyển phát hành</asp:LinkButton>
            <asp:LinkButton ID="LinkButton1" runat="server" Visible="false" OnClick="hlKetThuc_Click" OnClientClick="return confirm('Xóa văn bản?');">Xóa</asp:LinkButton>
        </telerik:RadCodeBlock>
        <asp:HyperLink ID="hlLuuTruCaNhan_Add" runat="server" NavigateUrl="#" onclick="return openOnSelected('/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDi','LuuTruCaNhanDialog');">Lưu trữ cá nhân</asp:HyperLink>
        <asp:TextBox ID="txtSearchKey" runat="server" /><asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Thêm mới" Width="900px" Height="600px" />
            <telerik:RadWindow ID="EditDialog" runat="server" Title="Cập nhật" Width="900px" Height="600px" />
            <telerik:RadWindow ID="PhatHanhDialog" runat="server" Title="Đề nghị phát hành" Width="900px" Height="600px" />
            <telerik:RadWindow ID="DeNghiTrinhKyDialog" runat="server" Title="Đề nghị trình ký" Width="900px" Height="600px" />
            <telerik:RadWindow ID="TrinhKyDialog" runat="server" Title="Trình ký" Width="900px" Height="600px" />
            <telerik:RadWindow ID="ChoYKienDialog" runat="server" Title="Cho ý kiến" Width="700px" Height="450px" />
            <telerik:RadWindow ID="ChuyenXuLyDialog" runat="server" Title="Chuyển xử lý" Width="900px" Height="600px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" Width="900px" Height="600px" />
            <telerik:RadWindow ID="LuuTruCaNhanDialog" runat="server" Title="Lưu trữ cá nhân" Width="700px" Height="450px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="LoadingPanel1" runat="server" />
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane4" runat="server">
            <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
                OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
                <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
                <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
                    <Columns>
                        <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" ImageUrl="/images/star4.png" />
                        <telerik:GridImageColumn UniqueName="ct" />
                        <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" />
                        <telerik:GridBoundColumn DataField="NgayChuyen" HeaderText="Ngày" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                        <telerik:GridBoundColumn DataField="DonViSoanThao" HeaderText="Phòng soạn thảo" />
                        <telerik:GridBoundColumn DataField="KyNhan" HeaderText="Người ký" />
                        <telerik:GridBoundColumn DataField="NguoiChuTri" UniqueName="NguoiChuTri" Display="false" />
                        <telerik:GridBoundColumn DataField="DanhSachNguoiXem" UniqueName="DanhSachNguoiXem" Display="false" />
                        <telerik:GridBoundColumn DataField="VanBanDanhDau" UniqueName="VanBanDanhDau" Display="false" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
        </telerik:RadPane>
        <telerik:RadSplitBar ID="Radsplitbar4" runat="server" />
        <telerik:RadPane ID="Radpane5" runat="server">
            <telerik:RadSplitter ID="Radsplitter11" runat="server">
                <telerik:RadPane ID="Radpane11" runat="server">
                    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
                        <Tabs><telerik:RadTab Text="Thông tin" Selected="true" /><telerik:RadTab Text="Ý kiến xử lý" /><telerik:RadTab Text="Nhật ký" /></Tabs>
                    </telerik:RadTabStrip>
                </telerik:RadPane>
                <telerik:RadPane ID="Radpane1" runat="server">
                    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
                        <telerik:RadPageView ID="PageView1" runat="server">
                            <table>
                                <tr><td>Ngày khởi thảo:</td><td><asp:Label ID="lblNgayKhoiThao" runat="server" /></td></tr>
                                <tr><td>Loại văn bản:</td><td><asp:Label ID="lblLoaiVanBan" runat="server" /></td></tr>
                                <tr><td>Người ký:</td><td><asp:Label ID="lblLanhDao" runat="server" /></td></tr>
                                <tr><td>Phòng soạn thảo:</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
                                <tr><td>Trích yếu:</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                                <tr><td>Đính kèm:</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
                                <tr><td>Trả lời VB đến:</td><td><asp:Label ID="lblTraLoiVB" runat="server" /></td></tr>
                            </table>
                            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                                OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick">
                                <ContextMenus>
                                    <telerik:RadTreeViewContextMenu ID="PheDuyetContextMenu" runat="server"><Items><telerik:RadMenuItem Text="Chuyển xử lý" Value="Chuyển xử lý" /></Items></telerik:RadTreeViewContextMenu>
                                    <telerik:RadTreeViewContextMenu ID="YKienContextMenu" runat="server"><Items><telerik:RadMenuItem Text="Cho ý kiến" Value="Cho ý kiến" /></Items></telerik:RadTreeViewContextMenu>
                                </ContextMenus>
                            </telerik:RadTreeView>
                        </telerik:RadPageView>
                        <telerik:RadPageView ID="RadPageView1" runat="server">
                            <telerik:RadListView ID="rlvYKienXuLy" runat="server" OnNeedDataSource="rlvYKienXuLy_NeedDataSource">
                                <ItemTemplate><table><tr><td><b><%# Eval("User") %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>: <%# Eval("Title") %></td></tr><tr><td><%# Eval("Body") %></td></tr><%# Eval("ATT") %></table></ItemTemplate>
                            </telerik:RadListView>
                        </telerik:RadPageView>
                        <telerik:RadPageView ID="RadPageView2" runat="server">
                            <telerik:RadListView ID="rlvNhatKy" runat="server" OnNeedDataSource="rlvNhatKy_NeedDataSource">
                                <ItemTemplate><table><tr><td><b><%# Eval("User") %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>: <%# Eval("Title") %></td></tr><tr><td><%# Eval("Body") %></td></tr><%# Eval("ATT") %><tr><td><%# Eval("NhomXuLy") %></td></tr></table></ItemTemplate>
                            </telerik:RadListView>
                        </telerik:RadPageView>
                    </telerik:RadMultiPage>
                </telerik:RadPane>
            </telerik:RadSplitter>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
