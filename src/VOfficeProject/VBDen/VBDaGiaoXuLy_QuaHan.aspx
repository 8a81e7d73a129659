<%@ Page Title="VB quá hạn" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBDen_VBDaGiaoXuLy_QuaHan" %>
<%@ Register Src="~/VBDen/wcVBDenNhatKy.ascx" TagPrefix="uc" TagName="Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script src="/VBDen/DanhSach.js"></script>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="ChuyenXuLyDialog" runat="server" Title="Chuyển xử lý" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="ChoYKienDialog" runat="server" Title="Cho ý kiến" Width="800px" Height="500px" />
            <telerik:RadWindow ID="CapNhatTrangThaiDialog" runat="server" Title="Cập nhật trạng thái" Width="700px" Height="400px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Văn bản đã giao xử lý quá hạn</h3>
    <div>
        <asp:HyperLink ID="hlChuyenXuLy" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBDaGiaoXuLy_ChuyenXuLy.aspx','ChuyenXuLyDialog')" Text="Chuyển xử lý" /> |
        <asp:HyperLink ID="hlChoYKien" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBChuaGiaoXuLy_ChoYKien.aspx','ChoYKienDialog')" Text="Cho ý kiến" /> |
        <asp:LinkButton ID="hlKetThuc" runat="server" OnClick="hlKetThuc_Click" Text="Kết thúc" /> |
        <asp:LinkButton ID="lnkHoanThanhTatCa" runat="server" OnClick="lnkHoanThanhTatCa_Click" Text="Hoàn thành tất cả" OnClientClick="return confirm('Hoàn thành tất cả văn bản?')" />
    </div>
    <div>
        <asp:CheckBox ID="chkUuTienChuaDoc" runat="server" Text="Chưa đọc trước" AutoPostBack="true" OnCheckedChanged="chbUuTienChuaDoc_CheckedChanged" />
        <asp:TextBox ID="txtSearchKey" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
        OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" Text="Theo dõi" />
                <telerik:GridBoundColumn UniqueName="TheLoai" DataField="TenTheLoai" HeaderText="Loại" />
                <telerik:GridImageColumn UniqueName="Alert" />
                <telerik:GridImageColumn UniqueName="ct" />
                <telerik:GridBoundColumn DataField="SoVanBanDen" HeaderText="Số đến" />
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" />
                <telerik:GridBoundColumn DataField="NgayDen" HeaderText="Ngày đến" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Nơi gửi" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="HanXuLy" HeaderText="Hạn xử lý" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridTemplateColumn UniqueName="DemNguocHan" HeaderText="Còn (ngày)" />
                <telerik:GridBoundColumn DataField="MaTheLoai" Display="false" />
                <telerik:GridBoundColumn DataField="NguoiChuTri" Display="false" />
                <telerik:GridBoundColumn DataField="NguoiXuLyChinh" Display="false" />
                <telerik:GridBoundColumn DataField="DanhSachNguoiXem" Display="false" />
                <telerik:GridBoundColumn DataField="VanBanDanhDau" Display="false" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <uc:Detail ID="vDetail" runat="server" />
</asp:Content>
