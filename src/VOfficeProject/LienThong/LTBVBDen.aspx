<%@ Page Title="Văn bản đến liên thông" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.LienThongBo.LTBVBDen" %>
<%@ Register Src="~/LienThongBo/wsLienThongDetail.ascx" TagPrefix="uc" TagName="wsLienThongDetail" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/LienThong/LienThong.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="mnu" runat="server">
        <asp:HyperLink ID="hlVaoSo" runat="server" Visible="false" NavigateUrl="#" onclick="return openOnSelected('/LienThong/LTBVBDen_VaoSo.aspx','UpdateDialog');">Vào sổ</asp:HyperLink>
        <asp:HyperLink ID="hlCapNhatVBDaVaoSo" runat="server" Visible="false" NavigateUrl="#" onclick="return openOnSelected('/LienThong/LTVBDen_CapNhat.aspx','EditDialog');">Cập nhật VB đã vào sổ</asp:HyperLink>
        <asp:HyperLink ID="hlCapNhat" runat="server" Visible="false" NavigateUrl="#" onclick="return openOnSelected('/LienThong/LTBVBDen_CapNhatTrangThai.aspx','CapNhatTrangThaiDialog');">Cập nhật trạng thái</asp:HyperLink>
        <asp:TextBox ID="txtSearchKey" runat="server" /><asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="CapNhatTrangThaiDialog" runat="server" Title="Cập nhật trạng thái" Width="800px" Height="500px" />
            <telerik:RadWindow ID="UpdateDialog" runat="server" Title="Vào sổ văn bản" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="EditDialog" runat="server" Title="Cập nhật văn bản đã vào sổ" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="ChuyenXuLyxDialog" runat="server" Title="Chuyển xử lý" Width="900px" Height="600px" />
            <telerik:RadWindow ID="DetailDialog" runat="server" Title="Chi tiết" Width="900px" Height="600px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" Width="900px" Height="600px" />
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
                <MasterTableView DataKeyNames="DocId" ClientDataKeyNames="DocId">
                    <Columns>
                        <telerik:GridBoundColumn DataField="Code" UniqueName="Code" HeaderText="Số ký hiệu" />
                        <telerik:GridBoundColumn DataField="PromulgationDate" HeaderText="Ngày ban hành" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="Subject" HeaderText="Trích yếu" />
                        <telerik:GridBoundColumn DataField="DocumentTypeName" HeaderText="Loại văn bản" />
                        <telerik:GridBoundColumn DataField="SignerInfoFullName" HeaderText="Người ký" />
                        <telerik:GridBoundColumn DataField="CreateDate" HeaderText="Ngày nhận" DataFormatString="{0:dd/MM/yyyy HH:mm}" />
                        <telerik:GridBoundColumn DataField="TenTrangThai" UniqueName="TenTrangThai" HeaderText="Trạng thái" />
                        <telerik:GridBoundColumn DataField="DanhSachNguoiXem" UniqueName="DanhSachNguoiXem" Display="false" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
        </telerik:RadPane>
        <telerik:RadSplitBar ID="Radsplitbar4" runat="server" />
        <telerik:RadPane ID="Radpane5" runat="server">
            <uc:wsLienThongDetail ID="vDetail" runat="server" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
