<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.DSCongViecTruongPhong_DiDetail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Công việc của phòng: văn bản đi do phòng soạn thảo</h3>
    <div><a href="/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=<%= HttpUtility.UrlEncode(Request.QueryString["TenPhong"]) %>&amp;Type=1">Văn bản đến của phòng</a></div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" OnNeedDataSource="RadGrid1_NeedDataSource">
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridBoundColumn DataField="SoVanBanDi" HeaderText="Số đi" />
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số, ký hiệu" />
                <telerik:GridBoundColumn DataField="TenLoaiVanBan" HeaderText="Loại văn bản" />
                <telerik:GridBoundColumn DataField="NgayVanBan" HeaderText="Ngày văn bản" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="NguoiChuTri" HeaderText="Người chủ trì" />
                <telerik:GridBoundColumn DataField="HanXuLy" HeaderText="Hạn xử lý" DataFormatString="{0:dd/MM/yyyy}" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
