<%@ Page Title="Cập nhật văn bản đến" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDen_VBDaPhe_ChuyenXuLy" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click" Text="Lưu" /> |
        <asp:LinkButton ID="hlCNLXL" runat="server" OnClick="hlCNLXL_CapNhatLuongXuLy" Text="Cập nhật luồng xử lý" /></div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <table>
        <tr><td>Sổ</td><td><asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Text="Văn bản đến" Value="0" Selected="True" /><asp:ListItem Text="Văn bản Đảng" Value="1" /></asp:RadioButtonList></td></tr>
        <tr><td>Số đến</td><td><asp:TextBox ID="txtSoVanBanDen" runat="server" /></td></tr>
        <tr><td>Số ký hiệu</td><td><asp:TextBox ID="txtSoVanBanGoc" runat="server" /></td></tr>
        <tr><td>Ngày văn bản</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
        <tr><td>Nơi gửi</td><td><telerik:RadAutoCompleteBox ID="racNoiGui" runat="server">
            <WebServiceSettings Path="VBDaPhe_ChuyenXuLy.aspx" Method="GetCoQuanGuiVB" /></telerik:RadAutoCompleteBox></td></tr>
        <tr><td>Hạn xử lý</td><td><telerik:RadDatePicker ID="rdpHanXuLy" runat="server" /></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
        <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
        <tr><td>Người ký</td><td><asp:TextBox ID="txtNguoiKy" runat="server" /></td></tr>
        <tr><td>Chức danh</td><td><asp:TextBox ID="txtChucDanh" runat="server" /></td></tr>
        <tr><td>Độ mật</td><td><asp:RadioButtonList ID="rblMucMat" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>Độ khẩn</td><td><asp:RadioButtonList ID="rblMucKhan" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>Tệp đính kèm</td><td>
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                <MasterTableView DataKeyNames="Id"><Columns>
                    <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp">
                        <ItemTemplate><asp:HyperLink ID="hlFile" runat="server" Target="_blank" NavigateUrl='<%# Eval("Path") %>' Text='<%# Eval("Name") %>' /></ItemTemplate>
                    </telerik:GridTemplateColumn>
                    <telerik:GridButtonColumn UniqueName="Xoa" CommandName="Delete" Text="Xóa" />
                </Columns></MasterTableView>
            </telerik:RadGrid>
            <telerik:RadAsyncUpload ID="rauFiles" runat="server" /></td></tr>
    </table>
    <telerik:RadComboBox ID="rcbLD" runat="server" Visible="false" OnSelectedIndexChanged="rcbLD_SelectedIndexChanged" />
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
        OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
</asp:Content>
