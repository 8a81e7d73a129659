<%@ Page Title="VB đến cảng vụ" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBDen_VBDaPhe" %>
<%@ Register Src="~/VBDen/wcVBDenNhatKy.ascx" TagPrefix="uc" TagName="Detail" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script src="/VBDen/DanhSach.js"></script>
    <script>var ChuyenXuLyUrl = '/VBDen/VBDaPhe_ChuyenXuLy.aspx?edit=1';</script>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Vào sổ văn bản đến" NavigateUrl="/VBDen/VBChuaPhe_ThemMoi.aspx" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="TrinhPheDuyet" runat="server" Title="Trình phê duyệt" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="ChuyenXuLyDialog" runat="server" Title="Chuyển xử lý" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="ChoYKienDialog" runat="server" Title="Cho ý kiến" Width="800px" Height="500px" />
            <telerik:RadWindow ID="LuuTruCaNhanDialog" runat="server" Title="Lưu trữ cá nhân" Width="700px" Height="400px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Văn bản đến cảng vụ</h3>
    <div>
        <asp:HyperLink ID="hlThemMoi" runat="server" Visible="false" NavigateUrl="#" onclick="radopen(null,'AddDialog');return false;" Text="Vào sổ" />
        <asp:HyperLink ID="hlKySoVBDen_TrinhPheDuyet" runat="server" Visible="false" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBChuaPhe_TrinhPheDuyet.aspx','TrinhPheDuyet')" Text="Trình phê duyệt" />
        <asp:HyperLink ID="hlChuyenXuLy" runat="server" Visible="false" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBDaPhe_CapNhatLuongXuLy.aspx','ChuyenXuLyDialog')" Text="Chuyển xử lý" />
        <asp:HyperLink ID="hlChoYKien" runat="server" Visible="false" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBChuaGiaoXuLy_ChoYKien.aspx','ChoYKienDialog')" Text="Cho ý kiến" />
        <asp:HyperLink ID="hlLuuTruCaNhan_Add" runat="server" NavigateUrl="#" onclick="return OpenDialog('/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDen','LuuTruCaNhanDialog')" Text="Lưu trữ cá nhân" />
        <asp:LinkButton ID="hlXoa" runat="server" Visible="false" OnClick="hlXoa_Click" Text="Xóa" OnClientClick="return confirm('Xóa các văn bản đã chọn?')" />
        <a href="/VBDen/KetXuatTongHop.aspx">Kết xuất tổng hợp</a>
    </div>
    <div>
        Năm <telerik:RadComboBox ID="rcbYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbYear_SelectedIndexChanged" />
        <asp:CheckBox ID="chkUuTienChuaDoc" runat="server" Text="Chưa đọc trước" AutoPostBack="true" OnCheckedChanged="chbUuTienChuaDoc_CheckedChanged" />
        <asp:TextBox ID="txtSearchKey" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowMultiRowSelection="true"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="Chon" />
                <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" Text="Theo dõi" />
                <telerik:GridTemplateColumn UniqueName="MaTheLoai" HeaderText="Loại">
                    <ItemTemplate><asp:Label ID="Labelx" runat="server" Text='<%# Eval("MaTheLoai") %>' /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridImageColumn UniqueName="Alert" />
                <telerik:GridImageColumn UniqueName="ct" />
                <telerik:GridTemplateColumn UniqueName="Xem" HeaderText="Số đến">
                    <ItemTemplate><asp:LinkButton ID="lnkXem" runat="server" CommandName="MyClick1" OnClientClick="SelectRow(this)" Text='<%# Eval("SoVanBanDen") %>' /></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" />
                <telerik:GridBoundColumn DataField="NgayDen" HeaderText="Ngày đến" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Nơi gửi" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="HanXuLy" HeaderText="Hạn xử lý" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridTemplateColumn UniqueName="DemNguocHan" HeaderText="Còn (ngày)" />
                <telerik:GridBoundColumn DataField="TrangThai" HeaderText="Trạng thái" />
                <telerik:GridButtonColumn UniqueName="btnChuyenXuLy" ButtonType="ImageButton" Text="Sửa" />
                <telerik:GridBoundColumn DataField="Id" Display="false" />
                <telerik:GridBoundColumn DataField="NguoiChuTri" Display="false" />
                <telerik:GridBoundColumn DataField="NguoiXuLyChinh" Display="false" />
                <telerik:GridBoundColumn DataField="DanhSachNguoiXem" Display="false" />
                <telerik:GridBoundColumn DataField="VanBanDanhDau" Display="false" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <uc:Detail ID="vDetail" runat="server" />
</asp:Content>
