<%@ Page Language="C#" MasterPageFile="~/Admin/MasterPage.master" AutoEventWireup="true" Inherits="Admin_DM_XeDiCongTac" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function ShowAddForm() { radopen("/Admin/DM_XeDiCongTac_Detail.aspx?idx=add", "AddDialog"); return false; }
        function ShowEditForm(id) { radopen("/Admin/DM_XeDiCongTac_Detail.aspx?idx=edit&Id=" + id, "AddDialog"); return false; }
        function RowDblClick(sender, args) { ShowEditForm(args.getDataKeyValue("Id")); }
    </script>
    <h3>Xe đi công tác</h3>
    <div>
        <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
        <a href="#" onclick="return ShowAddForm();">Thêm</a>
        <asp:LinkButton ID="hlXoa" runat="server" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các xe đã chọn?');" />
        (nhấp đúp một dòng để sửa)
    </div>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Xe đi công tác" Width="700px" Height="400px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowMultiRowSelection="true" OnNeedDataSource="RadGrid1_NeedDataSource">
        <ClientSettings>
            <Selecting AllowRowSelect="true" />
            <ClientEvents OnRowDblClick="RowDblClick" />
        </ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="chon" />
                <telerik:GridBoundColumn DataField="Ma" HeaderText="Mã" />
                <telerik:GridBoundColumn DataField="TenXe" HeaderText="Tên xe" />
                <telerik:GridBoundColumn DataField="MoTa" HeaderText="Mô tả" />
                <telerik:GridBoundColumn DataField="ThuTu" HeaderText="Thứ tự" />
                <telerik:GridBoundColumn DataField="TrangThai" HeaderText="Sử dụng" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
