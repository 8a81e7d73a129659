<%@ Page Title="Thống kê quá hạn" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.ThongKeQuaHan" %>
<%@ Register Src="~/VBDen/wcVBDenNhatKy.ascx" TagPrefix="uc" TagName="Detail" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script src="/VBDen/DanhSach.js"></script>
        <script>var ChuyenXuLyUrl = '';</script>
    </telerik:RadCodeBlock>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" Width="600px" Height="400px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="LoadingPanel1" runat="server" />
    <h3>Thống kê quá hạn</h3>
    <div>
        
    </div>
    <div>
        <telerik:RadComboBox ID="rcbYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbYear_SelectedIndexChanged" />
        <telerik:RadDropDownList ID="ddlThang" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlThang_SelectedIndexChanged" />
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
