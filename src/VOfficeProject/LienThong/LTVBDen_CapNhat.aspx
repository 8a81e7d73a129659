<%@ Page Title="Cập nhật văn bản đã vào sổ" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.LienThong.LTVBDen_CapNhat" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Cập nhật</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Văn bản đã vào sổ:</td><td><asp:TextBox ID="txtId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Số đến:</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td></tr>
                <tr><td>Số văn bản gốc:</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td></tr>
                <tr><td>Ngày văn bản:</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
                <tr><td>Nơi gửi:</td><td><asp:TextBox ID="txtNoiGui" runat="server" /></td></tr>
                <tr><td>Hạn xử lý:</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" /></td></tr>
                <tr><td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
                <tr><td>Trích yếu:</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" /></td></tr>
                <tr><td>Độ mật:</td><td><telerik:RadComboBox ID="rcbMucMat" runat="server" /></td></tr>
                <tr><td>Độ khẩn:</td><td><telerik:RadComboBox ID="rcbMucKhan" runat="server" /></td></tr>
                <tr><td>Tệp trên trục:</td><td>
                    <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                        <MasterTableView DataKeyNames="Id"><Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Tệp đính kèm" /></Columns></MasterTableView>
                    </telerik:RadGrid></td></tr>
                <tr><td>Thêm tệp:</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" /></td></tr>
                <tr><td></td><td><asp:CheckBox ID="cbIsSyncLTB" runat="server" Text="Báo trạng thái &quot;Đã tiếp nhận&quot; lên trục liên thông" /></td></tr>
            </table>
            Luồng xử lý:
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
