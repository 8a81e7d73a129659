<%@ Page Title="Danh bạ tổ chức" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.QuanLyNghiepVu.DanhBaNhanVien" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Danh bạ tổ chức</h3>
    <asp:Panel runat="server" DefaultButton="btnSearch">
        <asp:TextBox ID="txtSearchKey" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="Tìm" OnClick="btnSearch_Click" />
    </asp:Panel>
    <div id="list">
        <asp:ListView ID="lvItems" runat="server">
            <LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
            <ItemTemplate>
                <div class="item" data-key="<%# Eval("UserName") %>">
                    <b><%# HttpUtility.HtmlEncode(Eval("TenTaiKhoan")) %></b> - <%# HttpUtility.HtmlEncode(Eval("ChucVu")) %> - <%# HttpUtility.HtmlEncode(Eval("TenPhongBan")) %><br />
                    <%# HttpUtility.HtmlEncode(Eval("Sdt")) %> <%# HttpUtility.HtmlEncode(Eval("Email")) %>
                </div>
            </ItemTemplate>
        </asp:ListView>
    </div>
    <a id="more" href="#" onclick="return loadMore(row, false)">Xem thêm</a>
    <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
        <script type="text/javascript">
            function row(r) {
                return '<div class="item" data-key="' + esc(r.UserName) + '">' + '<b>' + esc(r.TenTaiKhoan) + '</b> - ' + esc(r.ChucVu) + ' - ' + esc(r.TenPhongBan) + '<br />' + esc(r.Sdt) + ' ' + esc(r.Email) + '</div>';
            }
        </script>
    </telerik:RadScriptBlock>
</asp:Content>
