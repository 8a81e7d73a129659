<%@ Page Title="Danh mục trạng thái" Language="C#" MasterPageFile="~/Admin/MasterPage.master" AutoEventWireup="true" Inherits="Admin_DM_TrangThai" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Danh mục trạng thái</h3>
    <asp:TextBox ID="txtSearchKey" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <asp:LinkButton ID="hlXoa" runat="server" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Bạn có chắc chắn muốn xóa các dòng đã chọn?');" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowMultiRowSelection="true" OnNeedDataSource="RadGrid1_NeedDataSource">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="ClientSelectColumn" />
                <telerik:GridBoundColumn DataField="Ma" HeaderText="Mã" UniqueName="Ma" />
                <telerik:GridBoundColumn DataField="TenTrangThai" HeaderText="Tên" UniqueName="TenTrangThai" />
                <telerik:GridBoundColumn DataField="MoTa" HeaderText="Mô tả" UniqueName="MoTa" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
