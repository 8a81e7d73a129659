<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.DSCongViecTruongPhong_DenDetail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <% string phong = HttpUtility.UrlEncode(Request.QueryString["TenPhong"]); %>
    <h3>Công việc của phòng: văn bản đến</h3>
    <div>
        <a href="/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=<%= phong %>&amp;Type=1">Sắp đến hạn</a> |
        <a href="/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=<%= phong %>&amp;Type=2">Quá hạn</a> |
        <a href="/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=<%= phong %>&amp;Type=3">Chưa xử lý</a> |
        <a href="/DSCongViecTruongPhong_DenDetail.aspx?TenPhong=<%= phong %>&amp;Type=4">Đã xử lý</a> |
        <a href="/DSCongViecTruongPhong_DiDetail.aspx?TenPhong=<%= phong %>">Văn bản đi của phòng</a>
    </div>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="XemDialog" runat="server" Title="Văn bản đến" Width="950px" Height="600px" /></Windows>
    </telerik:RadWindowManager>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" OnNeedDataSource="RadGrid1_NeedDataSource">
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridTemplateColumn UniqueName="SoVanBanDen" HeaderText="Số đến">
                    <ItemTemplate><a href="#" onclick="radopen('/VBDen_VBTongHop_Xem.aspx?Id=<%# Eval("Id") %>', 'XemDialog'); return false;"><%# Eval("SoVanBanDen") %></a></ItemTemplate>
                </telerik:GridTemplateColumn>
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số, ký hiệu" />
                <telerik:GridBoundColumn DataField="NoiGui" HeaderText="Nơi gửi" />
                <telerik:GridBoundColumn DataField="NgayDen" HeaderText="Ngày đến" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="HanXuLy" HeaderText="Hạn xử lý" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
