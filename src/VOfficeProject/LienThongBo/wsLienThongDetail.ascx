<%@ Control Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.LienThongBo.wsLienThongDetail" %>
<table>
    <tr><td>Mã văn bản:</td><td><asp:Label ID="lblMa" runat="server" /></td></tr>
    <tr><td>Số ký hiệu:</td><td><asp:Label ID="lblSoVanBanGoc" runat="server" /></td></tr>
    <tr><td>Trạng thái:</td><td><asp:Label ID="lblTrangThai" runat="server" /> <asp:Label ID="lblGhiChu" runat="server" /></td></tr>
    <tr><td>Ngày ban hành:</td><td><asp:Label ID="lblNgayBanHanh" runat="server" /></td></tr>
    <tr><td>Ngày nhận:</td><td><asp:Label ID="lblNgayNhan" runat="server" /></td></tr>
    <tr><td>Hạn xử lý:</td><td><asp:Label ID="lblHanXuLy" runat="server" /></td></tr>
    <tr><td>Nơi ban hành:</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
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
Đơn vị nhận:
<telerik:RadTreeView ID="rtvDonViNhan" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvDonViNhan_NodeDataBound" />
<telerik:RadListView ID="rlvNhatKy" runat="server">
    <ItemTemplate><table><tr><td><b><%# Eval("User") %></b> <%# Eval("Time", "{0:dd/MM/yyyy HH:mm}") %>: <%# Eval("Title") %></td></tr><tr><td><%# Eval("Body") %></td></tr><%# Eval("ATT") %><tr><td><%# Eval("NhomXuLy") %></td></tr></table></ItemTemplate>
</telerik:RadListView>
