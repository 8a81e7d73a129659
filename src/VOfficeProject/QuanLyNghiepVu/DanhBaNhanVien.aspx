<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="QuanLyNghiepVu_DanhBaNhanVien" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function ShowEditForm(id) { radopen("/QuanLyNghiepVu/DanhBaNhanVien_Detail.aspx?Id=" + encodeURIComponent(id), "EditDialog"); return false; }
        function RowDblClick(sender, args) { ShowEditForm(args.getDataKeyValue("UserName")); }
    </script>
    <h3>Danh bạ nhân viên</h3>
    <div>
        <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
        <asp:LinkButton ID="hlXoa" runat="server" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các nhân viên đã chọn?');" />
        (nhấp đúp một dòng để sửa)
    </div>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="EditDialog" runat="server" Title="Thông tin nhân viên" Width="900px" Height="600px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="30" AllowMultiRowSelection="true"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnPreRender="RadGrid1_PreRender">
        <ClientSettings>
            <Selecting AllowRowSelect="true" />
            <ClientEvents OnRowDblClick="RowDblClick" />
        </ClientSettings>
        <MasterTableView DataKeyNames="UserName" ClientDataKeyNames="UserName">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="chon" />
                <telerik:GridBoundColumn DataField="TenTaiKhoan" HeaderText="Họ và tên" />
                <telerik:GridBoundColumn DataField="UserName" HeaderText="Tài khoản" />
                <telerik:GridBoundColumn DataField="ChucVu" HeaderText="Chức vụ" />
                <telerik:GridBoundColumn DataField="TenPhongBan" HeaderText="Phòng ban" />
                <telerik:GridBoundColumn DataField="Email" HeaderText="Email" />
                <telerik:GridBoundColumn DataField="Sdt" HeaderText="Điện thoại" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
