<%@ Page Title="Kiểu giao ban" Language="C#" MasterPageFile="~/Admin/MasterPage.master" AutoEventWireup="true" Inherits="Admin_DM_KieuGiaoBan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function ShowAddForm() { radopen(null, "AddDialog"); return false; }
        function ShowEditForm(url) { radopen(url, "EditDialog"); return false; }
    </script>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server"><Windows>
        <telerik:RadWindow ID="AddDialog" runat="server" Title="Thêm mới" NavigateUrl="/Admin/DM_KieuGiaoBan_Add.aspx" Width="700" Height="550" />
        <telerik:RadWindow ID="EditDialog" runat="server" Title="Cập nhật" Width="700" Height="550" />
    </Windows></telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Kiểu giao ban</h3>
    <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <a href="#" onclick="return ShowAddForm();">Thêm mới</a> <asp:LinkButton ID="hlXoa" runat="server" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các mục đã chọn?');" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowMultiRowSelection="true" OnNeedDataSource="RadGrid1_NeedDataSource">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id"><Columns>
            <telerik:GridClientSelectColumn UniqueName="Select" />
            <telerik:GridBoundColumn DataField="MaKieuGiaoBan" HeaderText="Mã" />
            <telerik:GridBoundColumn DataField="TenKieuGiaoBan" HeaderText="Tên" />
            <telerik:GridBoundColumn DataField="MoTa" HeaderText="Mô tả" />
            <telerik:GridBoundColumn DataField="ThuTu" HeaderText="Thứ tự" />
            <telerik:GridTemplateColumn UniqueName="Actions"><ItemTemplate><a href="#" onclick="return ShowEditForm('/Admin/DM_KieuGiaoBan_Edit.aspx?Id=<%# Eval("Id") %>');">Sửa</a></ItemTemplate></telerik:GridTemplateColumn>
        </Columns></MasterTableView>
    </telerik:RadGrid>
</asp:Content>
