<%@ Page Title="Tìm kiếm, thống kê văn bản nội bộ" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.VBTongHop" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/VBDen/DanhSach.js"></script><script type="text/javascript" src="/VBNoiBo/VBNoiBo.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="DetailDialog" runat="server" Title="Chi tiết văn bản" Width="1000px" Height="650px" />
            <telerik:RadWindow ID="KetXuatDialog" runat="server" Title="Cho ý kiến" Width="900px" Height="600px" />
            <telerik:RadWindow ID="SinhNhatWinDialog" runat="server" Title="Sinh nhật" Width="900px" Height="600px" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadAjaxLoadingPanel ID="LoadingPanel1" runat="server" />
    <table>
        <tr><td>Năm:</td><td><telerik:RadComboBox ID="rcbYear" runat="server" /></td>
            <td>Từ ngày:</td><td><telerik:RadDatePicker ID="rdpTuNgay" runat="server" /></td>
            <td>Đến ngày:</td><td><telerik:RadDatePicker ID="rdpDenNgay" runat="server" /></td></tr>
        <tr><td>Số văn bản:</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td>
            <td>Số ký hiệu:</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td>
            <td>Trạng thái:</td><td><telerik:RadComboBox ID="rcbThongKeTheo" runat="server"><Items>
                <telerik:RadComboBoxItem Text="Tất cả" Value="0" /><telerik:RadComboBoxItem Text="Đang xử lý" Value="2" /><telerik:RadComboBoxItem Text="Đã kết thúc" Value="3" /></Items></telerik:RadComboBox></td></tr>
        <tr><td>Phòng ban:</td><td><telerik:RadComboBox ID="rcbPhongBan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongBan_SelectedIndexChanged" /></td>
            <td colspan="4"><asp:CheckBox ID="cbCheckAllCDVNC" runat="server" Text="Chọn tất cả" Visible="false" AutoPostBack="true" OnCheckedChanged="cbCheckAllCDVNC_CheckedChanged" />
                <telerik:RadListBox ID="rlbUserByPhong" runat="server" CheckBoxes="true" Visible="false" /></td></tr>
        <tr><td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td>
            <td>Phân loại:</td><td><telerik:RadComboBox ID="rcbPhanLoai" runat="server" /></td>
            <td>Đơn vị gửi:</td><td><telerik:RadComboBox ID="rcbNoiBanHanh" runat="server" /></td></tr>
        <tr><td>Phòng chủ trì:</td><td><telerik:RadComboBox ID="rcbPhongXuLy" runat="server" /></td>
            <td>Trích yếu:</td><td><asp:TextBox ID="txtTrichYeu" runat="server" /></td>
            <td>Người xử lý chính:</td><td><telerik:RadAutoCompleteBox ID="racNguoiXuLyChinh" runat="server" /><asp:HiddenField ID="hidNguoiXuLyChinh" runat="server" /></td></tr>
        <tr><td colspan="6">
            <asp:LinkButton ID="btnSearch" runat="server" OnClick="btnSearch_Click">Tìm kiếm</asp:LinkButton>
            <asp:LinkButton ID="btnXuatExcel" runat="server" OnClick="btnXuatExcel_Click">Xuất Excel</asp:LinkButton>
            <asp:LinkButton ID="btnChoyKien" runat="server" OnClientClick="return OpenDialog('/VBNoiBo/VBMoiNhap_ChoYKien.aspx','KetXuatDialog');">Cho ý kiến</asp:LinkButton>
            <asp:LinkButton ID="btnLamLai" runat="server" OnClick="btnLamLai_Click">Làm lại</asp:LinkButton>
            <asp:HyperLink ID="hlThongKeXuLy" runat="server" NavigateUrl="/VBNoiBo/ThongKeXuLy.aspx">Tình hình xử lý</asp:HyperLink>
        </td></tr>
    </table>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
        OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnGridExporting="RadGrid1_GridExporting">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="ShowDetail" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridButtonColumn UniqueName="Farvorite" CommandName="Farvorite" ButtonType="ImageButton" ImageUrl="/images/star4.png" />
                <telerik:GridBoundColumn DataField="SoVanBanDen" HeaderText="Số văn bản" />
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" />
                <telerik:GridBoundColumn DataField="NgayDen" HeaderText="Ngày gửi" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Đơn vị gửi" />
                <telerik:GridBoundColumn DataField="NguoiKy" HeaderText="Người ký" />
                <telerik:GridBoundColumn DataField="HanXuLy" HeaderText="Hạn xử lý" DataFormatString="{0:dd/MM/yyyy}" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
