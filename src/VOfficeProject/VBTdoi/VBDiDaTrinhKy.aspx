<%@ Page Title="Văn bản đi đã trình ký theo dõi" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VBTdoi_VBDiDaTrinhKy" %>
<%@ Register Src="~/VBDi/wsVBDiDetail.ascx" TagPrefix="uc" TagName="wsVBDiDetail" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <div>Văn bản đến: <a href="/VBTdoi/VBDenChuaTrinhDuyet.aspx">Chờ ý kiến</a> | <a href="/VBTdoi/VBDenDangXuLy.aspx">Đang xử lý</a> |
        <a href="/VBTdoi/VBDenDaPhe.aspx">Đã kết thúc</a> | <a href="/VBTdoi/VBDenTatCa.aspx">Tất cả</a>.
        Văn bản đi: <a href="/VBTdoi/VBDiDaTrinhKy.aspx">Đã trình ký</a> | <a href="/VBTdoi/VBDiDaKy.aspx">Đã ký</a> |
        <a href="/VBTdoi/VBDiDaPhatHanh.aspx">Đã phát hành</a> | <a href="/VBTdoi/VBDiTraLai.aspx">Trả lại</a> | <a href="/VBTdoi/VBDiDaTatCa.aspx">Tất cả</a></div>
    <h3>Văn bản đi đã trình ký theo dõi</h3>
    <div>
        <asp:LinkButton ID="hlKetThuc" runat="server" OnClick="hlKetThuc_Click" Text="Kết thúc" />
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
                <telerik:GridImageColumn UniqueName="ct" />
                <telerik:GridBoundColumn DataField="SoVBDi" HeaderText="Số đi" />
                <telerik:GridBoundColumn DataField="SoVanBanGoc" HeaderText="Số ký hiệu" />
                <telerik:GridBoundColumn DataField="NgayKhoiThao" HeaderText="Ngày" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="LoaiVanBan" HeaderText="Loại văn bản" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="NoiBanHanh" HeaderText="Đơn vị soạn thảo" />
                <telerik:GridBoundColumn DataField="NguoiKy" HeaderText="Người ký" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <uc:wsVBDiDetail ID="wsVBDiDetail" runat="server" />
</asp:Content>
