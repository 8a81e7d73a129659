<%@ Control Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.LienThong.wsLienThongDiDetail" %>
<telerik:RadSplitter ID="Radsplitter11" runat="server">
    <telerik:RadPane ID="Radpane11" runat="server">
        <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
            <Tabs><telerik:RadTab Text="Thông tin" Selected="true" /><telerik:RadTab Text="Nhật ký" /></Tabs>
        </telerik:RadTabStrip>
    </telerik:RadPane>
    <telerik:RadPane ID="Radpane5" runat="server">
        <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
            <telerik:RadPageView ID="PageView1" runat="server">
                <table>
                    <tr><td>Mã văn bản:</td><td><asp:Label ID="lblMa" runat="server" /></td></tr>
                    <tr><td>Số ký hiệu:</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
                    <tr><td>Ngày ban hành:</td><td><asp:Label ID="lblNgayBanHanh" runat="server" /></td></tr>
                    <tr><td>Ngày gửi:</td><td><asp:Label ID="lblNgayGui" runat="server" /></td></tr>
                    <tr><td>Hạn xử lý:</td><td><asp:Label ID="lblHanXuLy" runat="server" /></td></tr>
                    <tr><td>Trích yếu:</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                    <tr><td>Loại văn bản:</td><td><asp:Label ID="lblLoaiCongVan" runat="server" /></td></tr>
                    <tr><td>Loại chỉ đạo:</td><td><asp:Label ID="lblSteeringType" runat="server" /></td></tr>
                    <tr><td>Độ khẩn:</td><td><asp:Label ID="lblMucKhan" runat="server" /></td></tr>
                    <tr><td>Người ký:</td><td><asp:Label ID="lblNguoiKy" runat="server" />, <asp:Label ID="lblChucDanh" runat="server" /></td></tr>
                    <tr><td>Gửi kèm bản giấy:</td><td><asp:CheckBox ID="rcbPaper" runat="server" Enabled="false" /></td></tr>
                    <tr><td>Lý do:</td><td><asp:Label ID="lblDocumentReason" runat="server" /></td></tr>
                    <tr><td>Đính kèm:</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
                </table>
                <div id="divThayThe" runat="server" visible="false">Thay thế văn bản: <telerik:RadListBox ID="rlbChoiceThayThe" runat="server" /></div>
                <div id="divThuHoi" runat="server" visible="false">Thu hồi văn bản: <telerik:RadListBox ID="rlbThuHoi" runat="server" /></div>
                Nơi nhận:
                <telerik:RadTreeView ID="rtvDonViNhan" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvDonViNhan_NodeDataBound" />
            </telerik:RadPageView>
            <telerik:RadPageView ID="RadPageView2" runat="server">
                <telerik:RadListView ID="rlvNhatKy" runat="server">
                    <ItemTemplate><table><tr><td><b><%# Eval("User") %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>: <%# Eval("Title") %></td></tr><tr><td><%# Eval("Body") %></td></tr><%# Eval("ATT") %><tr><td><%# Eval("NhomXuLy") %></td></tr></table></ItemTemplate>
                </telerik:RadListView>
            </telerik:RadPageView>
        </telerik:RadMultiPage>
    </telerik:RadPane>
</telerik:RadSplitter>
