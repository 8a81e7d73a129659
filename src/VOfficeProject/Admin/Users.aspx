<%@ Page Title="Người dùng" Language="C#" MasterPageFile="~/Admin/MasterPage.master" AutoEventWireup="true" Inherits="Admin_Users" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function ShowAddForm() { radopen(null, "AddDialog"); return false; }
        function ShowEditForm(url) { radopen(url, "EditDialog"); return false; }
    </script>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server"><Windows>
        <telerik:RadWindow ID="AddDialog" runat="server" Title="Thêm mới" NavigateUrl="/Admin/Users_Add.aspx" Width="700" Height="550" />
        <telerik:RadWindow ID="EditDialog" runat="server" Title="Cập nhật" Width="700" Height="550" />
    </Windows></telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Người dùng</h3>
    <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <a href="#" onclick="return ShowAddForm();">Thêm mới</a> <asp:LinkButton ID="hlXoa" runat="server" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các mục đã chọn?');" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowMultiRowSelection="true" OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="UserName"><Columns>
            <telerik:GridClientSelectColumn UniqueName="Select" />
            <telerik:GridBoundColumn DataField="UserName" HeaderText="Tài khoản" />
            <telerik:GridBoundColumn DataField="TenTaiKhoan" HeaderText="Họ tên" />
            <telerik:GridBoundColumn DataField="ChucVu" HeaderText="Chức vụ" />
            <telerik:GridBoundColumn DataField="TenPhongBan" HeaderText="Phòng ban" />
            <telerik:GridBoundColumn DataField="Email" HeaderText="Email" />
            <telerik:GridBoundColumn DataField="Sdt" HeaderText="Điện thoại" />
            <telerik:GridTemplateColumn UniqueName="isLocked" HeaderText="Khóa"><ItemTemplate></ItemTemplate></telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn UniqueName="Actions"><ItemTemplate><a href="#" onclick="return ShowEditForm('/Admin/Users_Edit.aspx?Id=<%# Eval("UserName") %>');">Sửa</a> | <a href="#" onclick="return ShowEditForm('/Admin/Users_UsersGoups.aspx?Id=<%# Eval("UserName") %>');">Nhóm</a></ItemTemplate></telerik:GridTemplateColumn>
        </Columns></MasterTableView>
    </telerik:RadGrid>
</asp:Content>
