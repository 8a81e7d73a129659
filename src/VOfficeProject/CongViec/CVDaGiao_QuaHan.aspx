<%@ Page Title="Công việc đã giao quá hạn" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="CongViec_CVDaGiao_QuaHan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Công việc đã giao quá hạn</h3>
    <asp:TextBox ID="txtSearchKey" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridBoundColumn DataField="Ma" HeaderText="Mã" UniqueName="Ma" />
                <telerik:GridBoundColumn DataField="NoiDung" HeaderText="Nội dung" UniqueName="NoiDung" />
                <telerik:GridBoundColumn DataField="LinhVuc" HeaderText="Loại công việc" UniqueName="LinhVuc" />
                <telerik:GridBoundColumn DataField="NguoiGui" HeaderText="Người nhận" UniqueName="NguoiGui" />
                <telerik:GridBoundColumn DataField="ThoiGianKetThuc" HeaderText="Hạn" UniqueName="ThoiGianKetThuc" DataFormatString="{0:dd/MM/yyyy}" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <table>
        <tr><td>Nội dung</td><td><asp:Label ID="lblNoiDung" runat="server" /></td></tr>
        <tr><td>Bắt đầu</td><td><asp:Label ID="lblThoiGianBatDau" runat="server" /></td></tr>
        <tr><td>Kết thúc</td><td><asp:Label ID="lblThoiGianKetThuc" runat="server" /></td></tr>
        <tr><td>Ý kiến xử lý</td><td><asp:Label ID="lblYKienXuLy" runat="server" /></td></tr>
        <tr><td>Đính kèm</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
    </table>
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
        OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnContextMenuItemClick="rtvLuongXuLy_ContextMenuItemClick" />
</asp:Content>
