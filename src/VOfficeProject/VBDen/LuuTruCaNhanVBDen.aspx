<%@ Page Title="Lưu trữ cá nhân - văn bản đến" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.LuuTruCaNhanVBDen" %>
<%@ Register Src="~/VBDen/wcVBDenNhatKy.ascx" TagPrefix="uc" TagName="Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function OpenDialog(url, name) {
            var grid = $find("<%= RadGrid1.ClientID %>");
            var rows = grid.get_masterTableView().get_selectedItems();
            if (rows.length == 0) { radalert("Chưa chọn văn bản"); return false; }
            radopen(url + "&Id=" + rows[0].getDataKeyValue("Id"), name);
            return false;
        }
    </script>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server"><Windows>
        <telerik:RadWindow ID="LuuTruCaNhanDialog" runat="server" Title="Lưu trữ cá nhân" Width="700px" Height="400px" />
        <telerik:RadWindow ID="DanhMucLinhVucDialog" runat="server" Title="Lĩnh vực cá nhân" />
    </Windows></telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Lưu trữ cá nhân - văn bản đến</h3>
    <div>
        <a href="#" onclick="return OpenDialog('/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDen','LuuTruCaNhanDialog')">Đổi lĩnh vực</a> |
        <a href="#" onclick="radopen('/Popup/DanhMucLinhVucCaNhan.aspx','DanhMucLinhVucDialog'); return false;">Lĩnh vực cá nhân</a> |
        <asp:LinkButton ID="hlXoa" runat="server" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Bỏ văn bản khỏi lưu trữ cá nhân?');" />
        <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id"><Columns>
            <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" />
            <telerik:GridBoundColumn DataField="NgayDen" HeaderText="Ngày đến" DataFormatString="{0:dd/MM/yyyy}" />
            <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Nơi gửi" />
            <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
            <telerik:GridBoundColumn DataField="LinhVuc" HeaderText="Lĩnh vực" />
        </Columns></MasterTableView>
    </telerik:RadGrid>
    <uc:Detail ID="vDetail" runat="server" />
</asp:Content>
