<%@ Page Title="Lưu trữ cá nhân - văn bản đi" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.LuuTruCaNhanVBDi" %>
<%@ Register Src="~/VBDi/wsVBDiDetail.ascx" TagPrefix="uc" TagName="wsVBDiDetail" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/VBDi/VBDi.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        <asp:HyperLink ID="hlChuyenXuLy" runat="server" NavigateUrl="#" onclick="return openOnSelected('/Popup/LuuTruCaNhan_Add.aspx?Loai=VBDi','LuuTruCaNhanDialog');">Đổi lĩnh vực</asp:HyperLink>
        <a href="#" onclick="return ShowAddForm('/Popup/DanhMucLinhVucCaNhan.aspx','DanhMucLinhVucDialog');">Lĩnh vực cá nhân</a>
        <asp:LinkButton ID="hlXoa" runat="server" OnClick="hlXoa_Click" OnClientClick="return confirm('Bỏ văn bản khỏi lưu trữ cá nhân?');">Xóa</asp:LinkButton>
        <asp:TextBox ID="txtSearchKey" runat="server" /><asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="DanhMucLinhVucDialog" runat="server" Title="Lĩnh vực cá nhân" />
            <telerik:RadWindow ID="LuuTruCaNhanDialog" runat="server" Title="Lưu trữ cá nhân" Width="700px" Height="450px" />
            <telerik:RadWindow ID="ChuyenXuLyDialog" runat="server" Title="Chuyển xử lý" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="LoadingPanel1" runat="server" />
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane4" runat="server">
            <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
                OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
                <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
                <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
                    <Columns>
                        <telerik:GridBoundColumn DataField="Id" UniqueName="Id" Display="false" />
                        <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" />
                        <telerik:GridBoundColumn DataField="NgayVanBan" HeaderText="Ngày" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                        <telerik:GridBoundColumn DataField="LinhVuc" HeaderText="Lĩnh vực" />
                        <telerik:GridBoundColumn DataField="DanhSachNguoiXem" UniqueName="DanhSachNguoiXem" Display="false" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
        </telerik:RadPane>
        <telerik:RadSplitBar ID="Radsplitbar4" runat="server" />
        <telerik:RadPane ID="Radpane5" runat="server">
            <uc:wsVBDiDetail ID="vDetail" runat="server" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
