<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.TNNB.TinNhanDaGui" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
        <script type="text/javascript">
            // The Id of the first row ticked in the list (ClientDataKeyNames), or null.
            function selectedId() {
                var box = document.getElementById("<%= RadGrid1.ClientID %>").querySelector("input[data-sel]:checked");
                return box ? JSON.parse(box.closest("tr").getAttribute("data-keys")).Id : null;
            }
            function openSelected(url) { var id = selectedId(); if (id == null) alert("Chưa chọn tin nhắn"); else radopen(url + id, "AddDialog"); return false; }
            function ShowAddForm() { radopen("/TNNB/TinNhanNoiBo_Detail.aspx?idx=add", "AddDialog"); return false; }
        </script>
    </telerik:RadCodeBlock>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="AddDialog" runat="server" Title="Tin nhắn nội bộ" Width="900px" Height="600px" /></Windows>
    </telerik:RadWindowManager>
    <h3>Tin nhắn đã gửi</h3>
    <asp:Panel ID="Panel1" runat="server">
        <asp:LinkButton ID="lnkThem" runat="server" OnClientClick="return ShowAddForm();">Soạn tin</asp:LinkButton>
        <asp:LinkButton ID="lnkGui" runat="server" OnClientClick="return openSelected('/TNNB/TinNhanNoiBo_Detail.aspx?idx=edit&Id=');">Chuyển tiếp</asp:LinkButton>
        <asp:LinkButton ID="lnkXem" runat="server" OnClientClick="return openSelected('/TNNB/TinNhanNoiBo_Detail_View.aspx?idx=detail&Id=');">Xem</asp:LinkButton>
        <asp:LinkButton ID="hlXoa" runat="server" OnClick="hlXoa_Click" OnClientClick="return confirm('Xóa các tin nhắn đã chọn?');">Xóa</asp:LinkButton>
        <asp:TextBox ID="txtSearchKey" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </asp:Panel>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" AllowMultiRowSelection="true"
        OnNeedDataSource="RadGrid1_NeedDataSourceDaGui" OnPreRender="RadGrid1_PreRender" OnItemDataBound="RadGrid1_ItemDataBound">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="Id" ClientDataKeyNames="Id">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="Chon" />
                <telerik:GridBoundColumn DataField="Id" UniqueName="Id" HeaderText="Id" Display="false" />
                <telerik:GridBoundColumn DataField="Chude" HeaderText="Chủ đề" />
                <telerik:GridBoundColumn DataField="HoVaTen" HeaderText="Người gửi" />
                <telerik:GridBoundColumn DataField="NhomNhan" UniqueName="NhomNhan" HeaderText="Gửi tới" />
                <telerik:GridBoundColumn DataField="NgayGui" HeaderText="Ngày gửi" DataFormatString="{0:dd/MM/yyyy HH:mm}" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
