<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.VanBanPhapQuy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Văn bản quản lý nội bộ đã ban hành</h3>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <div id="mnu" runat="server">
        <asp:LinkButton ID="lnkThem" runat="server" Visible="false" OnClientClick="location.href='/TaiLieu/VanBanPhapQuyDetailInsert.aspx';return false;">Thêm mới</asp:LinkButton>
        <asp:LinkButton ID="klSua" runat="server" Visible="false" OnClick="hlSua_Click">Sửa</asp:LinkButton>
        <asp:LinkButton ID="hlXoa" runat="server" Visible="false" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các văn bản đã chọn?');">Xóa</asp:LinkButton>
        <asp:TextBox ID="txtSearchKey" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
        AllowMultiRowSelection="true" OnPreRender="RadGrid1_PreRender" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand" OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="Chon" />
                <telerik:GridBoundColumn DataField="Id" UniqueName="Id" HeaderText="Id" Display="false" />
                <telerik:GridTemplateColumn UniqueName="SoHieu" HeaderText="Số hiệu">
                    <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# "/TaiLieu/VanBanPhapQuyDetail.aspx?Id=" + Eval("Id") %>' Text='<%# Eval("SoHieuVanBan") %>' /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="TenThongTin" HeaderText="Tên văn bản" />
                <telerik:GridBoundColumn DataField="NgayBanHanh" HeaderText="Ngày ban hành" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TenCoQuanDonVi" HeaderText="Nơi ban hành" />
                <telerik:GridBoundColumn DataField="TenHieuLuc" HeaderText="Hiệu lực" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ZALLELIOConnectionString %>"
        ProviderName="<%$ ConnectionStrings:ZALLELIOConnectionString.ProviderName %>"
        SelectCommand="SELECT t.Id, t.SoHieuVanBan, t.TenThongTin, t.NgayBanHanh, c.TenCoQuanDonVi, h.TenHieuLuc FROM ThongTin t LEFT JOIN DM_CoQuanGuiVB c ON c.Id = t.NoiBanHanhId LEFT JOIN DM_ThongTinHieuLuc h ON h.Id = t.Id_HieuLuc WHERE t.Loai = 1 AND (t.TenThongTin LIKE '%' + @Key + '%' OR t.SoHieuVanBan LIKE '%' + @Key + '%') ORDER BY t.NgayBanHanh DESC, t.Id DESC">
        <SelectParameters>
            <asp:ControlParameter Name="Key" ControlID="txtSearchKey" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
