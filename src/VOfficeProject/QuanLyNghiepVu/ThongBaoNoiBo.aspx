<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="QuanLyNghiepVu_ThongBaoNoiBo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script type="text/javascript">
            function ShowAddForm() { radopen("/QuanLyNghiepVu/ThongBaoNoiBo_Detail.aspx?idx=add", "AddDialog"); return false; }
            function ShowForm(idx, id) {
                id = id || "<%= RadGrid1.SelectedItems.Count > 0 ? RadGrid1.SelectedItems[0].GetDataKeyValue("Id") : "" %>";
                if (!id) { radalert("Chọn một thông báo"); return false; }
                radopen("/QuanLyNghiepVu/ThongBaoNoiBo_Detail.aspx?idx=" + idx + "&Id=" + id, "AddDialog");
                return false;
            }
            function RowDblClick(sender, args) { ShowForm("detail", args.getDataKeyValue("Id")); }
        </script>
    </telerik:RadCodeBlock>
    <h3>Thông báo nội bộ</h3>
    <div>
        <asp:LinkButton ID="lnkThem" runat="server" Visible="false" Text="Thêm" OnClientClick="return ShowAddForm();" />
        <asp:LinkButton ID="lnkSua" runat="server" Visible="false" Text="Sửa" OnClientClick="return ShowForm('edit');" />
        <asp:LinkButton ID="lnkXem" runat="server" Visible="false" Text="Xem" OnClientClick="return ShowForm('detail');" />
        <asp:LinkButton ID="hlXoa" runat="server" Visible="false" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các thông báo đã chọn?');" />
    </div>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Thông báo nội bộ" Width="900px" Height="600px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowMultiRowSelection="true"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
        <ClientSettings EnablePostBackOnRowClick="true">
            <Selecting AllowRowSelect="true" />
            <ClientEvents OnRowDblClick="RowDblClick" />
        </ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="chon" />
                <telerik:GridImageColumn UniqueName="ct" HeaderText="" />
                <telerik:GridBoundColumn DataField="TieuDe" HeaderText="Tiêu đề" />
                <telerik:GridBoundColumn DataField="TuNgay" HeaderText="Từ ngày" />
                <telerik:GridBoundColumn DataField="DenNgay" HeaderText="Đến ngày" />
                <telerik:GridBoundColumn DataField="NguoiPhatHanh" HeaderText="Người phát hành" />
                <telerik:GridBoundColumn DataField="TrangThaiText" HeaderText="Trạng thái" />
                <telerik:GridBoundColumn DataField="Id" Display="false" />
                <telerik:GridBoundColumn DataField="DanhSachNguoiDaXem" Display="false" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
