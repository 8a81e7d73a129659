<%@ Page Language="C#" AutoEventWireup="true" Inherits="VBDi_TrinhLDPhong_ChonVB" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Chọn văn bản đến</title>
    <script type="text/javascript">
        // Hands the chosen incoming documents to the page that opened the dialog: their numbers into its
        // txtTraLoiCongVan box, their ids into its hdTraLoiCongVanList field.
        function CloseAndRebind(args) {
            var w = GetRadWindow(), d = w.BrowserWindow.document;
            var set = function (id, v) { var e = d.querySelector('[id$="' + id + '"]'); if (e) e.value = v.replace(/;$/, ''); };
            set('txtTraLoiCongVan', args.SoGhiSoList);
            set('hdTraLoiCongVanList', args.IdList);
            w.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <asp:LinkButton ID="hlSubmit" runat="server" Text="Chọn" OnClick="hlSubmit_Click" />
        <table>
            <tr><td>Năm</td><td><telerik:RadComboBox ID="rcbYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbYear_SelectedIndexChanged" /></td>
                <td>Số ký hiệu</td><td><asp:TextBox ID="txtSoGoc" runat="server" /></td></tr>
            <tr><td>Ngày văn bản</td><td><telerik:RadDatePicker ID="rdpNgayVanBan" runat="server" /></td>
                <td>Nơi ban hành</td><td><telerik:RadComboBox ID="rcbNoiBanHanh" runat="server" /></td></tr>
            <tr><td>Trích yếu</td><td colspan="3"><asp:TextBox ID="txtTrichYeu" runat="server" Columns="50" />
                <asp:Button ID="btnTim" runat="server" Text="Tìm" OnClick="btnTim_Click" /></td></tr>
        </table>
        <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" AllowMultiRowSelection="true" OnNeedDataSource="RadGrid1_NeedDataSource">
            <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
            <MasterTableView DataKeyNames="Id">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="ClientSelectColumn" />
                    <telerik:GridBoundColumn DataField="Id" UniqueName="Id" Display="false" />
                    <telerik:GridBoundColumn DataField="SoVanBanGoc" HeaderText="Số ký hiệu" UniqueName="SoVanBanGoc" />
                    <telerik:GridBoundColumn DataField="NgayBanHanh" HeaderText="Ngày văn bản" UniqueName="NgayBanHanh" DataFormatString="{0:dd/MM/yyyy}" />
                    <telerik:GridBoundColumn DataField="NoiBanHanh" HeaderText="Nơi ban hành" UniqueName="NoiBanHanh" />
                    <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" UniqueName="TrichYeu" />
                </Columns>
            </MasterTableView>
        </telerik:RadGrid>
    </form>
</body>
</html>
