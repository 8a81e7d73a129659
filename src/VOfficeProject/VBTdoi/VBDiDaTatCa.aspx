<%@ Page Title="Văn bản đi đánh dấu" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBTdoi_VBDiDaTatCa" %>
<%@ Register Src="~/VBDi/wsVBDiDetail.ascx" TagPrefix="uc" TagName="wsVBDiDetail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Văn bản đi đánh dấu</h3>
    <asp:LinkButton ID="hlKetThuc" runat="server" OnClick="hlKetThuc_Click" Text="Kết thúc" />
    <asp:TextBox ID="txtSearchKey" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
        OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" Text="Đánh dấu" />
                <telerik:GridImageColumn UniqueName="ct" />
                <telerik:GridBoundColumn DataField="SoVanBanGoc" HeaderText="Số ký hiệu" UniqueName="SoVanBanGoc" />
                <telerik:GridBoundColumn DataField="NgayKhoiThao" HeaderText="Ngày" UniqueName="NgayKhoiThao" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" UniqueName="TrichYeu" />
                <telerik:GridBoundColumn DataField="LoaiVanBan" HeaderText="Loại văn bản" UniqueName="LoaiVanBan" />
                <telerik:GridBoundColumn DataField="NoiBanHanh" HeaderText="Đơn vị soạn thảo" UniqueName="NoiBanHanh" />
                <telerik:GridBoundColumn DataField="NguoiKy" HeaderText="Người ký" UniqueName="NguoiKy" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <uc:wsVBDiDetail ID="wsVBDiDetail" runat="server" />
</asp:Content>
