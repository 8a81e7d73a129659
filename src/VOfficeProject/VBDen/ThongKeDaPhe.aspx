<%@ Page Title="Thống kê đã phê" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.ThongKeDaPhe" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script type="text/javascript">
            function ShowKetXuat() {
                var tu = document.getElementById("<%= rdpTuNgay.ClientID %>").value, den = document.getElementById("<%= rdpDenNgay.ClientID %>").value;
                radopen("/VBDen/KetXuatThongKeDaPhe.aspx?TuNgay=" + tu + "&DenNgay=" + den, "KetXuatDialog");
                return false;
            }
        </script>
    </telerik:RadCodeBlock>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="KetXuatDialog" runat="server" Title="In thống kê" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" />
        </Windows>
    </telerik:RadWindowManager>
    <asp:Panel ID="Panel1" runat="server">
        Từ ngày <telerik:RadDatePicker ID="rdpTuNgay" runat="server" />
        đến ngày <telerik:RadDatePicker ID="rdpDenNgay" runat="server" />
        <asp:LinkButton ID="hlHienThi" runat="server" Text="Hiển thị" OnClick="btnHienThi_Click" />
        <asp:LinkButton ID="hlXuatExcel" runat="server" Text="Xuất Excel" OnClick="btnXuatExcel_Click" />
        <a href="#" onclick="return ShowKetXuat();">In</a>
        <a href="/VBDen/KetXuatTongHopCYDARIO.aspx">Tổng hợp văn bản đến</a>
    </asp:Panel>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnNeedDataSource="RadGrid1_NeedDataSource">
        <MasterTableView>
            <Columns>
                <telerik:GridBoundColumn DataField="STT" HeaderText="STT" />
                <telerik:GridBoundColumn DataField="SoVBDen" HeaderText="Số đến" />
                <telerik:GridBoundColumn DataField="SoVB" HeaderText="Số, ký hiệu" />
                <telerik:GridBoundColumn DataField="NgayVanBan" HeaderText="Ngày văn bản" />
                <telerik:GridBoundColumn DataField="NgayGiao" HeaderText="Ngày đến" />
                <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Nơi gửi" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="NguoiPhe" HeaderText="Người phê" />
                <telerik:GridBoundColumn DataField="NguoiChiDao" HeaderText="Người chỉ đạo" />
                <telerik:GridBoundColumn DataField="NguoiChuTri" HeaderText="Người chủ trì" />
                <telerik:GridBoundColumn DataField="YKienNguoiPhe" HeaderText="Ý kiến người phê" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
