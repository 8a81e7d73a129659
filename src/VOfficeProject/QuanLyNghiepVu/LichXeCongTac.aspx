<%@ Page Title="Lịch đặt phương tiện" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.QuanLyNghiepVu.LichXeCongTac" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        function ShowForm(query) { radopen("/QuanLyNghiepVu/LichXeCongTac/Detail.aspx?" + query, "DetailDialog"); return false; }
    </script>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server"><Windows>
        <telerik:RadWindow ID="DetailDialog" runat="server" Title="Đặt xe" Width="800" Height="600" />
    </Windows></telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <h3>Lịch đặt phương tiện</h3>
    <a href="#" onclick="return ShowForm('idx=add');">Đặt xe</a> | <a href="/QuanLyNghiepVu/LichXeCongTacTheoTuan.aspx">Lịch xe theo tuần</a>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnNeedDataSource="RadGrid1_NeedDataSource">
        <MasterTableView DataKeyNames="Id"><Columns>
            <telerik:GridBoundColumn DataField="Ten" HeaderText="Tiêu đề" />
            <telerik:GridBoundColumn DataField="TuNgay" HeaderText="Từ" DataFormatString="{0:dd/MM/yyyy HH:mm}" />
            <telerik:GridBoundColumn DataField="DenNgay" HeaderText="Đến" DataFormatString="{0:dd/MM/yyyy HH:mm}" />
            <telerik:GridBoundColumn DataField="DiemDon" HeaderText="Điểm đón" />
            <telerik:GridBoundColumn DataField="DiemDen" HeaderText="Điểm đến" />
            <telerik:GridBoundColumn DataField="HoVaTen" HeaderText="Người đặt" />
            <telerik:GridBoundColumn DataField="TrangThai" HeaderText="Trạng thái" />
            <telerik:GridTemplateColumn UniqueName="Actions"><ItemTemplate>
                <a href="#" onclick="return ShowForm('idx=detail&Id=<%# Eval("Id") %>');">Xem</a> |
                <asp:PlaceHolder runat="server" Visible='<%# coQuyen %>'>
                <a href="#" onclick="return ShowForm('idx=edit&Id=<%# Eval("Id") %>');">Sửa</a> |
                <a href="#" onclick="return ShowForm('idx=approved&Id=<%# Eval("Id") %>');">Duyệt</a> |
                </asp:PlaceHolder>
                <a href="/QuanLyNghiepVu/rptPrintLichXeCongTac.aspx?Id=<%# Eval("Id") %>" target="_blank">In</a>
            </ItemTemplate></telerik:GridTemplateColumn>
        </Columns></MasterTableView>
    </telerik:RadGrid>
</asp:Content>
