<%@ Page Title="VB đã gửi" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.VBMoiNhap" %>
<%@ Register Src="~/VBNoiBo/wcVBNoiBoDetail.ascx" TagPrefix="uc" TagName="Detail" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/VBDen/DanhSach.js"></script><script type="text/javascript" src="/VBNoiBo/VBNoiBo.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="mnu" runat="server">
        <asp:HyperLink ID="hlThemMoi" runat="server" NavigateUrl="#" onclick="radopen('/VBNoiBo/VBMoiNhap_ThemMoi.aspx','AddDialog'); return false;">Thêm mới</asp:HyperLink>
        <asp:HyperLink ID="hlCapNhat" runat="server" Visible="false" NavigateUrl="#" onclick="return OpenDialog('/VBNoiBo/VBMoiNhap_CapNhat.aspx','RadWindow1');">Cập nhật</asp:HyperLink>
        <asp:HyperLink ID="hlChuyenXuLy" runat="server" Visible="false" NavigateUrl="#" onclick="return OpenDialog('/VBNoiBo/VBMoiNhap_ChuyenXuLy.aspx','ChuyenXuLyDialog');">Chuyển xử lý</asp:HyperLink>
        <asp:HyperLink ID="hlChoYKien" runat="server" NavigateUrl="#" onclick="return OpenDialog('/VBNoiBo/VBMoiNhap_ChoYKien.aspx','ChoYKienDialog');">Cho ý kiến</asp:HyperLink>
        <asp:LinkButton ID="hlXoa" runat="server" Visible="false" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa văn bản?');">Xóa</asp:LinkButton>
        <asp:CheckBox ID="chkUuTienChuaDoc" runat="server" Text="Chưa đọc lên trước" AutoPostBack="true" OnCheckedChanged="chbUuTienChuaDoc_CheckedChanged" />
        <asp:TextBox ID="txtSearchKey" runat="server" /><asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Thêm mới văn bản nội bộ" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="RadWindow1" runat="server" Title="Cập nhật văn bản" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="ChoYKienDialog" runat="server" Title="Cho ý kiến, cập nhật trạng thái" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="ChuyenXuLyDialog" runat="server" Title="Chuyển xử lý" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" Width="1000px" Height="650px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="LoadingPanel1" runat="server" />
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane4" runat="server">
            <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand" OnPreRender="RadGrid1_PreRender">
                <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
                <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
                    <Columns>
                        <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" ImageUrl="/images/star4.png" />
                        <telerik:GridImageColumn UniqueName="ct" />
                        <telerik:GridButtonColumn UniqueName="btnChuyenXuLy" ButtonType="ImageButton" ImageUrl="/images/Tree/xuly.png" Text="Chuyển xử lý" />
                        <telerik:GridTemplateColumn UniqueName="MaTheLoai" HeaderText="Phân loại"><ItemTemplate><asp:Label ID="Labelx" runat="server" Text='<%# Eval("MaTheLoai") %>' /></ItemTemplate></telerik:GridTemplateColumn>
                        <telerik:GridTemplateColumn UniqueName="Xem"><ItemTemplate><asp:LinkButton ID="lnkXem" runat="server" CommandName="MyClick1" Text="Xem" OnClientClick="return SelectRow(this)" /></ItemTemplate></telerik:GridTemplateColumn>
                        <telerik:GridBoundColumn DataField="Id" UniqueName="Id" Display="false" />
                        <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" />
                        <telerik:GridBoundColumn DataField="NgayDen" HeaderText="Ngày gửi" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                        <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Đơn vị gửi" />
                        <telerik:GridBoundColumn DataField="HanXuLy" UniqueName="HanXuLy" HeaderText="Hạn xử lý" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="NguoiChuTri" UniqueName="NguoiChuTri" Display="false" />
                        <telerik:GridBoundColumn DataField="NguoiXuLyChinh" UniqueName="NguoiXuLyChinh" Display="false" />
                        <telerik:GridBoundColumn DataField="DanhSachNguoiXem" UniqueName="DanhSachNguoiXem" Display="false" />
                        <telerik:GridBoundColumn DataField="VanBanDanhDau" UniqueName="VanBanDanhDau" Display="false" />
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
