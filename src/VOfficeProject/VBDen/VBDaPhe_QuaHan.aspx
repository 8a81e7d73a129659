<%@ Page Title="Văn bản quá hạn, sắp quá hạn" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.VBDaPhe_QuaHan" %>
<%@ Register Src="~/VBDen/wcVBDenNhatKy.ascx" TagPrefix="uc" TagName="Detail" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script src="/VBDen/DanhSach.js"></script>
        <script>var ChuyenXuLyUrl = '/VBDen/VBDaPhe_ChuyenXuLy.aspx';</script>
    </telerik:RadCodeBlock>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="LuuTruCaNhanDialog" runat="server" Title="Lưu trữ cá nhân" Width="700px" Height="400px" />
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Văn bản" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="TrinhPheDuyet" runat="server" Title="Trình phê duyệt" Width="900px" Height="650px" />
            <telerik:RadWindow ID="RadWindow1" runat="server" Title="Văn bản" Width="900px" Height="650px" />
            <telerik:RadWindow ID="ChoYKienDialog" runat="server" Title="Cho ý kiến" Width="800px" Height="500px" />
            <telerik:RadWindow ID="ChuyenXuLyDialog" runat="server" Title="Chuyển xử lý" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" Width="600px" Height="400px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="LoadingPanel1" runat="server" />
    <h3>Văn bản quá hạn, sắp quá hạn</h3>
    <div id="mnu" runat="server">
        <asp:HyperLink ID="hlThemMoi" runat="server" NavigateUrl="#" onclick="return radopen('/VBDen/VBChuaPhe_ThemMoi.aspx','AddDialog')" Text="Thêm mới" Visible="false" /> |
        <asp:HyperLink ID="hlChoYKien" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBChuaGiaoXuLy_ChoYKien.aspx','ChoYKienDialog')" Text="Cho ý kiến" Visible="false" /> |
        <asp:HyperLink ID="hlKySoVBDen_TrinhPheDuyet" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBChuaPhe_TrinhPheDuyet.aspx','TrinhPheDuyet')" Text="Trình phê duyệt" Visible="false" /> |
        <asp:HyperLink ID="hlChuyenXuLy" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBDaPhe_ChuyenXuLy.aspx','ChuyenXuLyDialog')" Text="Chuyển xử lý" Visible="false" /> |
        <asp:LinkButton ID="hlXoa" runat="server" OnClick="hlXoa_Click" Text="Xóa" Visible="false" OnClientClick="return confirm('Xóa văn bản đã chọn?')" /> |
        <asp:HyperLink ID="hlLuuTruCaNhan_Add" runat="server" NavigateUrl="#" onclick="return OpenDialog('/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDen','LuuTruCaNhanDialog')" Text="Lưu trữ cá nhân" />
    </div>
    <div>
        <telerik:RadComboBox ID="rcbYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbYear_SelectedIndexChanged" />
        <asp:CheckBox ID="chkUuTienChuaDoc" runat="server" Text="Chưa đọc trước" AutoPostBack="true" OnCheckedChanged="chbUuTienChuaDoc_CheckedChanged" />
        <asp:TextBox ID="txtSearchKey" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane4" runat="server">
            <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
                <ClientSettings EnablePostBackOnRowClick="false"><Selecting AllowRowSelect="true" /></ClientSettings>
                <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
                    <Columns>
                        <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" Text="Theo dõi" />
                        <telerik:GridButtonColumn UniqueName="btnChuyenXuLy" ButtonType="ImageButton" ImageUrl="/images/Tree/chidao.png" Text="Chuyển xử lý" />
                        <telerik:GridTemplateColumn UniqueName="MaTheLoai" HeaderText="Loại"><ItemTemplate><asp:Label ID="Labelx" runat="server" Text='<%# Eval("MaTheLoai") %>' /></ItemTemplate></telerik:GridTemplateColumn>
                        <telerik:GridImageColumn UniqueName="Alert" />
                        <telerik:GridImageColumn UniqueName="ct" />
                        <telerik:GridBoundColumn DataField="SoVanBanDen" HeaderText="Số đến" />
                        <telerik:GridTemplateColumn UniqueName="Xem" HeaderText="Số ký hiệu"><ItemTemplate><asp:LinkButton ID="lnkXem" runat="server" CommandName="MyClick1" Text='<%# Eval("SoGhiSo") %>' OnClientClick="return SelectRow(this)" /></ItemTemplate></telerik:GridTemplateColumn>
                        <telerik:GridBoundColumn DataField="NgayDen" HeaderText="Ngày đến" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Nơi gửi" />
                        <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                        <telerik:GridBoundColumn DataField="HanXuLy" HeaderText="Hạn xử lý" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridTemplateColumn UniqueName="DemNguocHan" HeaderText="Còn (ngày)" />
                        <telerik:GridBoundColumn DataField="TrangThai" UniqueName="TrangThai" HeaderText="Trạng thái" />
                        <telerik:GridBoundColumn DataField="Id" Display="false" />
                        <telerik:GridBoundColumn DataField="NguoiChuTri" Display="false" />
                        <telerik:GridBoundColumn DataField="NguoiXuLyChinh" Display="false" />
                        <telerik:GridBoundColumn DataField="DanhSachNguoiXem" Display="false" />
                        <telerik:GridBoundColumn DataField="VanBanDanhDau" Display="false" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
        </telerik:RadPane>
        <telerik:RadSplitBar ID="Radsplitbar4" runat="server" />
        <telerik:RadPane ID="Radpane5" runat="server">
            <uc:Detail ID="vDetail" runat="server" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
