<%@ Page Title="Văn bản từ đại diện" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.VBTuDaiDien" %>
<%@ Register Src="~/VBDen/wcVBDenNhatKy.ascx" TagPrefix="uc" TagName="Detail" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script src="/VBDen/DanhSach.js"></script>
        <script>var ChuyenXuLyUrl = '';</script>
    </telerik:RadCodeBlock>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="LuuTruCaNhanDialog" runat="server" Title="Lưu trữ cá nhân" Width="700px" Height="400px" />
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Văn bản" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="TraLaiDialog" runat="server" Title="Trả lại" Width="800px" Height="450px" />
            <telerik:RadWindow ID="ChoYKienDialog" runat="server" Title="Cho ý kiến" Width="800px" Height="500px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" Width="600px" Height="400px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="LoadingPanel1" runat="server" />
    <h3>Văn bản từ đại diện</h3>
    <div id="mnu" runat="server">
        <asp:HyperLink ID="hlThemMoi" runat="server" NavigateUrl="#" onclick="radopen('/VBDen/VBTuDaiDien_ThemMoi.aspx','AddDialog');return false" Text="Thêm mới" Visible="false" /> |
        <asp:HyperLink ID="hlCapNhat" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBTuDaiDien_CapNhat.aspx','AddDialog')" Text="Cập nhật" Visible="false" /> |
        <asp:HyperLink ID="hlVaoSo" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBTuDaiDien_VaoSo.aspx','AddDialog')" Text="Vào sổ" Visible="false" /> |
        <asp:HyperLink ID="hlTraLai" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBDen/VBTuDaiDien_TraLai.aspx','TraLaiDialog')" Text="Trả lại" Visible="false" /> |
        <asp:LinkButton ID="hlXoa" runat="server" OnClick="hlXoa_Click" Text="Xóa" Visible="false" OnClientClick="return confirm('Xóa văn bản đã chọn?')" />
    </div>
    <div>
        <telerik:RadComboBox ID="rcbYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbYear_SelectedIndexChanged" />
        <asp:TextBox ID="txtSearchKey" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane4" runat="server">
            <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
                <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
                <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="MaTheLoai" HeaderText="Loại"><ItemTemplate><asp:Label ID="Labelx" runat="server" Text='<%# Eval("MaTheLoai") %>' /></ItemTemplate></telerik:GridTemplateColumn>
                        <telerik:GridImageColumn UniqueName="Alert" />
                        <telerik:GridImageColumn UniqueName="ct" />
                        <telerik:GridBoundColumn DataField="SoVanBanDen" HeaderText="Số đến" />
                        <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" />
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
