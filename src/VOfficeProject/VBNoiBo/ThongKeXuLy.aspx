<%@ Page Title="Tình hình xử lý văn bản nội bộ" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.ThongKeXuLy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="Panel1" runat="server">
        Từ ngày: <telerik:RadDatePicker ID="rdpTuNgay" runat="server" />
        Đến ngày: <telerik:RadDatePicker ID="rdpDenNgay" runat="server" />
        <asp:LinkButton ID="hlHienThi" runat="server" OnClick="btnHienThi_Click">Hiển thị</asp:LinkButton>
        <asp:LinkButton ID="hlXuatExcel" runat="server" OnClick="btnXuatExcel_Click">Xuất Excel</asp:LinkButton>
    </asp:Panel>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnNeedDataSource="RadGrid1_NeedDataSource" OnPreRender="RadGrid1_PreRender">
        <MasterTableView>
            <Columns>
                <telerik:GridBoundColumn DataField="STT" HeaderText="STT" />
                <telerik:GridBoundColumn DataField="SoVB" HeaderText="Số văn bản" />
                <telerik:GridBoundColumn DataField="NgayGiao" HeaderText="Ngày giao" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="ThoiHanXuLy" HeaderText="Thời hạn xử lý" />
                <telerik:GridBoundColumn DataField="PhongBanChuTri" UniqueName="PhongBanChuTri" HeaderText="Phòng chủ trì" />
                <telerik:GridBoundColumn DataField="YKienDaXL" UniqueName="YKienDaXL" HeaderText="Ý kiến đã xử lý" />
                <telerik:GridBoundColumn DataField="NgayHoanThanhDaXL" UniqueName="NgayHoanThanhDaXL" HeaderText="Ngày hoàn thành" />
                <telerik:GridBoundColumn DataField="YKienDangXL" UniqueName="YKienDangXL" HeaderText="Ý kiến đang xử lý" />
                <telerik:GridBoundColumn DataField="NgayHoanThanhDangXL" UniqueName="NgayHoanThanhDangXL" HeaderText="Ngày cập nhật" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
