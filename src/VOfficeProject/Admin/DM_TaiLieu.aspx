<%@ Page Title="Tài liệu" Language="C#" MasterPageFile="~/Admin/MasterPage.master" AutoEventWireup="true" Inherits="Admin_DM_TaiLieu" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Tài liệu</h3>
    <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <asp:LinkButton ID="hlXoa" runat="server" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các mục đã chọn?');" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowMultiRowSelection="true" OnNeedDataSource="RadGrid1_NeedDataSource">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id"><Columns>
            <telerik:GridClientSelectColumn UniqueName="Select" />
            <telerik:GridBoundColumn DataField="MaTaiLieu" HeaderText="Mã" />
            <telerik:GridBoundColumn DataField="TenTaiLieu" HeaderText="Tên" />
            <telerik:GridBoundColumn DataField="MoTa" HeaderText="Mô tả" />
        </Columns></MasterTableView>
    </telerik:RadGrid>
</asp:Content>
