<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="LichCongTac_LDPLichCongTac" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function ShowAddForm() { radopen(null, "AddDialog"); return false; }
        </script>
    </telerik:RadCodeBlock>
    <h3>Lịch công tác các phòng</h3>
    <div>
        <asp:HyperLink ID="hlQuanLyLichLamViec" runat="server" Visible="false" NavigateUrl="#" onclick="return ShowAddForm();" Text="Quản lý lịch làm việc" />
        | <a href="#" onclick="radopen(null, 'AddDialogDay'); return false;">Thêm lịch theo ngày</a>
        | <a href="#" onclick="radopen(null, 'AddDialogWeek'); return false;">Thêm lịch theo tuần</a>
        | <a href="#" onclick="radopen(null, 'LichTuanDialog'); return false;">Lịch theo tuần</a>
        | <a href="#" onclick="radopen(null, 'KetXuatDialog'); return false;">Kết xuất</a>
        | <a href="#" onclick="radopen(null, 'SinhNhatWinDialog'); return false;">Sinh nhật</a>
    </div>
    <div>
        Phòng: <telerik:RadComboBox ID="rcbPhongBan" runat="server" Enabled="false" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongBan_SelectedIndexChanged" />
        Từ ngày <asp:Label ID="lblTuNgay" runat="server" /> đến ngày <asp:Label ID="lblDenNgay" runat="server" />
    </div>
    <telerik:RadTabStrip ID="rtsLichTheoNgay" runat="server" SelectedIndex="0" OnTabClick="rtsLichTheoNgay_TabClick" />
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server"><%= LichDetailList %></telerik:RadCodeBlock>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="LichTuanDialog" runat="server" Title="Lịch làm việc theo tuần" NavigateUrl="/LichCongTac/LDPLichLamViecTheoTuan.aspx" Width="1100px" Height="600px" />
            <telerik:RadWindow ID="KetXuatDialog" runat="server" Title="Kết xuất lịch làm việc" NavigateUrl="/LichCongTac/LDPKetXuatLichTheoKhoangNgay.aspx" Width="1000px" Height="600px" />
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Quản lý lịch làm việc" NavigateUrl="/LichCongTac/LDPQuanLyLichLamViec.aspx" Width="1000px" Height="600px" />
            <telerik:RadWindow ID="AddDialogDay" runat="server" Title="Thêm lịch theo ngày" NavigateUrl="/LichCongTac/LDPThemLichTheoNgay.aspx" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="AddDialogWeek" runat="server" Title="Thêm lịch theo tuần" NavigateUrl="/LichCongTac/LDPThemLichTheoTuan.aspx" Width="1100px" Height="650px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" NavigateUrl="/WindowsOnlineList.aspx" Width="600px" Height="400px" />
        </Windows>
    </telerik:RadWindowManager>
</asp:Content>
