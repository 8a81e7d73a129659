<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="LichCongTac_QuanLyLichLamViec" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        Lãnh đạo: <telerik:RadComboBox ID="rcbLD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLD_SelectedIndexChanged" />
        Từ ngày <telerik:RadDatePicker ID="rdpTuNgay" runat="server" /> đến ngày <telerik:RadDatePicker ID="rdpDenNgay" runat="server" />
        <asp:Button ID="btnTimKiem" runat="server" Text="Tìm kiếm" OnClick="btnTimKiem_Click" />
        <asp:LinkButton ID="hlXoa" runat="server" Text="Xóa" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các lịch đã chọn?');" />
    </div>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadGrid ID="rgLichLamViec" runat="server" AutoGenerateColumns="false" AllowMultiRowSelection="true" OnNeedDataSource="rgLichLamViec_NeedDataSource">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="chon" />
                <telerik:GridBoundColumn DataField="Ngay" HeaderText="Ngày" />
                <telerik:GridBoundColumn DataField="ThoiGian" HeaderText="Thời gian" />
                <telerik:GridBoundColumn DataField="NoiDung" HeaderText="Nội dung" />
                <telerik:GridBoundColumn DataField="DiaDiem" HeaderText="Địa điểm" />
                <telerik:GridBoundColumn DataField="ChuanBi" HeaderText="Chuẩn bị" />
                <telerik:GridBoundColumn DataField="TpThamDu" HeaderText="Phòng phối hợp" />
                <telerik:GridBoundColumn DataField="TenLanhDao" HeaderText="Họ và tên" />
                <telerik:GridBoundColumn DataField="Id" Display="false" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
