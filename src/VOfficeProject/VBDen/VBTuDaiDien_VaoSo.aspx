<%@ Page Title="Vào sổ văn bản từ đại diện" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.VBTuDaiDien_VaoSo" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server" Orientation="Horizontal">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" Text="Vào sổ và trình phê duyệt" OnClick="hlSubmit_Click" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <table>
                <tr><td>Sổ văn bản</td><td>
                    <asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Text="Chính quyền" Value="0" Selected="True" />
                        <asp:ListItem Text="Đảng" Value="1" />
                    </asp:RadioButtonList></td></tr>
                <tr><td>Số đến</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td></tr>
                <tr><td>Số văn bản gốc</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td></tr>
                <tr><td>Ngày ban hành</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
                <tr><td>Nơi ban hành</td><td><telerik:RadAutoCompleteBox ID="racNoiGui" runat="server">
                    <WebServiceSettings Path="VBTuDaiDien_VaoSo.aspx" Method="GetCoQuanGuiVB" />
                </telerik:RadAutoCompleteBox></td></tr>
                <tr><td>Hạn xử lý</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" /></td></tr>
                <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
                <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td></tr>
                <tr><td>Chức danh</td><td><asp:TextBox ID="txtChucDanh" runat="server" /></td></tr>
                <tr><td>Mức mật</td><td><telerik:RadComboBox ID="rcbMucMat" runat="server" /></td></tr>
                <tr><td>Mức khẩn</td><td><telerik:RadComboBox ID="rcbMucKhan" runat="server" /></td></tr>
                <tr><td>Tệp đính kèm</td><td>
                    <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                        <MasterTableView DataKeyNames="Id">
                            <Columns>
                                <telerik:GridBoundColumn DataField="Name" HeaderText="Tên tệp" />
                                <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Xóa" ButtonType="LinkButton" />
                            </Columns>
                        </MasterTableView>
                    </telerik:RadGrid></td></tr>
                <tr><td>Thêm tệp</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
            </table>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
