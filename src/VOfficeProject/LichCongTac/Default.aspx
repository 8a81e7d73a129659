<%@ Page Title="Lịch công tác của lãnh đạo" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="LichCongTac_Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
        <script type="text/javascript">
            function ShowAddForm() { radopen(null, "AddDialog"); return false; }
            function ShowKetXuat() {
                radopen('/LichCongTac_KetXuatLichTheoKhoangNgay.aspx?uName=&startDate=' + document.getElementById('<%= lblTuNgay.ClientID %>').innerText
                    + '&endDate=' + document.getElementById('<%= lblDenNgay.ClientID %>').innerText, 'KetXuatDialog');
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
    <h3>Lịch công tác của lãnh đạo từ <asp:Label ID="lblTuNgay" runat="server" /> đến <asp:Label ID="lblDenNgay" runat="server" /></h3>
    <div>
        <asp:HyperLink ID="hlQuanLyLichLamViec" runat="server" Visible="false" NavigateUrl="#" onclick="return ShowAddForm();" Text="Quản lý lịch làm việc" />
        | <a href="#" onclick="radopen(null, 'AddDialogDay'); return false;">Thêm lịch theo ngày</a>
        | <a href="#" onclick="radopen(null, 'AddDialogWeek'); return false;">Thêm lịch theo tuần</a>
        | <a href="#" onclick="radopen(null, 'LichTuanDialog'); return false;">Lịch theo tuần</a>
        | <a href="#" onclick="return ShowKetXuat();">Kết xuất</a>
        | <a href="#" onclick="radopen(null, 'SinhNhatWinDialog'); return false;">Sinh nhật</a>
    </div>
    <telerik:RadTabStrip ID="rtsLichTheoNgay" runat="server" OnTabClick="rtsLichTheoNgay_TabClick" />
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server"><%= LichDetailList %></telerik:RadCodeBlock>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="LichTuanDialog" runat="server" Title="Lịch làm việc theo tuần" NavigateUrl="/LichCongTac/LichLamViecTheoTuan.aspx" Width="1100px" Height="600px" />
            <telerik:RadWindow ID="KetXuatDialog" runat="server" Title="Kết xuất lịch làm việc" Width="1000px" Height="600px" />
            <telerik:RadWindow ID="AddDialog" runat="server" Title="Quản lý lịch làm việc" NavigateUrl="/LichCongTac/QuanLyLichLamViec.aspx" Width="1000px" Height="600px" />
            <telerik:RadWindow ID="AddDialogDay" runat="server" Title="Thêm lịch theo ngày" NavigateUrl="/LichCongTac/ThemLichTheoNgay.aspx" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="AddDialogWeek" runat="server" Title="Thêm lịch theo tuần" NavigateUrl="/LichCongTac/ThemLichTheoTuan.aspx" Width="1100px" Height="650px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" NavigateUrl="/WindowsOnlineList.aspx" Width="600px" Height="400px" />
        </Windows>
    </telerik:RadWindowManager>
</asp:Content>
