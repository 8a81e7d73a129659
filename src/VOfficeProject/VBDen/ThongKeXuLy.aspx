<%@ Page Title="Tình hình xử lý văn bản" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.ThongKeXuLy" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="Panel1" runat="server">
        Từ ngày <telerik:RadDatePicker ID="rdpTuNgay" runat="server" />
        đến ngày <telerik:RadDatePicker ID="rdpDenNgay" runat="server" />
        <asp:LinkButton ID="hlHienThi" runat="server" Text="Hiển thị" OnClick="btnHienThi_Click" />
        <asp:LinkButton ID="hlXuatExcel" runat="server" Text="Xuất Excel" OnClick="btnXuatExcel_Click" />
    </asp:Panel>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnNeedDataSource="RadGrid1_NeedDataSource" OnPreRender="RadGrid1_PreRender">
        <MasterTableView>
            <Columns>
                <telerik:GridBoundColumn DataField="STT" HeaderText="STT" />
                <telerik:GridBoundColumn DataField="SoVB" HeaderText="Số, ký hiệu" />
                <telerik:GridBoundColumn DataField="NgayGiao" HeaderText="Ngày giao" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="PhongBanChuTri" UniqueName="PhongBanChuTri" HeaderText="Đơn vị chủ trì" />
                <telerik:GridBoundColumn DataField="ThoiHanXuLy" HeaderText="Thời hạn xử lý" />
                <telerik:GridBoundColumn DataField="YKienDaXL" UniqueName="YKienDaXL" HeaderText="Ý kiến đã xử lý" />
                <telerik:GridBoundColumn DataField="NgayHoanThanhDaXL" UniqueName="NgayHoanThanhDaXL" HeaderText="Ngày hoàn thành" />
                <telerik:GridBoundColumn DataField="YKienDangXL" UniqueName="YKienDangXL" HeaderText="Ý kiến đang xử lý" />
                <telerik:GridBoundColumn DataField="NgayHoanThanhDangXL" UniqueName="NgayHoanThanhDangXL" HeaderText="Ngày cho ý kiến" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
