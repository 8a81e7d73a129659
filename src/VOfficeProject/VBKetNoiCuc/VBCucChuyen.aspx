<%@ Page Title="VB Cục chuyển" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBKetNoiCuc.VBCucChuyen" %>
<%@ Register Src="~/VBKetNoiCuc/wcVBCucGuiNgoai.ascx" TagPrefix="uc" TagName="wcVBCucGuiNgoai" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script type="text/javascript">
            function SelectedId() {
                var rows = $find("<%= RadGrid1.ClientID %>").get_masterTableView().get_selectedItems();
                if (rows.length == 0) { radalert("Chưa chọn văn bản"); return null; }
                return rows[0].getDataKeyValue("Id");
            }
            function ShowVaoSo() { var id = SelectedId(); if (id != null) radopen("/VBKetNoiCuc/VBCucChuyen_DenCV.aspx?Id=" + id, "ChuyenXuLyDialog"); return false; }
            function ShowChoYKien() { var id = SelectedId(); if (id != null) radopen("/VBKetNoiCuc/VBCucChuyen_ChoYKien.aspx?Id=" + id, "ChoYKienDialog"); return false; }
        </script>
    </telerik:RadCodeBlock>
    <div>
        <asp:HyperLink ID="hlChuyenXuLy" runat="server" NavigateUrl="#" onclick="return ShowVaoSo();" Text="Vào sổ" />
        <asp:HyperLink ID="hlChoYKien" runat="server" NavigateUrl="#" onclick="return ShowChoYKien();" Text="Cho ý kiến" />
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="/VBKetNoiCuc/VBGuiCuc.aspx" Text="VB gửi Cục" />
        <asp:TextBox ID="txtSearchKey" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="PhatHanhChoCucDialog" runat="server" Title="Phát hành" Width="800px" Height="600px" />
            <telerik:RadWindow ID="ChoYKienDialog" runat="server" Title="Cho ý kiến" Width="800px" Height="500px" />
            <telerik:RadWindow ID="CapNhatTrangThaiDialog" runat="server" Title="Cập nhật trạng thái" Width="700px" Height="400px" />
            <telerik:RadWindow ID="ChuyenXuLyDialog" runat="server" Title="Vào sổ văn bản" Width="900px" Height="650px" />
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
                        <telerik:GridButtonColumn UniqueName="Farvorite" ButtonType="ImageButton" CommandName="Farvorite" ImageUrl="/images/star4.png" />
                        <telerik:GridImageColumn UniqueName="ct" />
                        <telerik:GridBoundColumn DataField="SoVanBanGoc" HeaderText="Số, ký hiệu" />
                        <telerik:GridBoundColumn DataField="NgayBanHanh" HeaderText="Ngày ban hành" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="NoiBanHanh" HeaderText="Nơi ban hành" />
                        <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                        <telerik:GridBoundColumn DataField="HanXuLy" HeaderText="Hạn xử lý" DataFormatString="{0:dd/MM/yyyy}" />
                        <telerik:GridBoundColumn DataField="TrangThaiXL" HeaderText="Trạng thái" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
        </telerik:RadPane>
        <telerik:RadSplitBar ID="Radsplitbar4" runat="server" />
        <telerik:RadPane ID="Radpane5" runat="server">
            <uc:wcVBCucGuiNgoai ID="vDetail" runat="server" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
