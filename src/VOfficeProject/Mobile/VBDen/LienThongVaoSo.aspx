<%@ Page Title="Vào sổ văn bản liên thông" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDen.LienThongVaoSo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Vào sổ văn bản liên thông</h3>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Vào sổ" OnClick="hlSubmit_Click" /> | <asp:LinkButton ID="hlClose" runat="server" Text="Quay lại" OnClick="hlClose_Click" />
    <br /><asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <p>
        Sổ: <asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
            <asp:ListItem Text="Chính quyền" Value="0" Selected="True" /><asp:ListItem Text="Đảng" Value="1" />
        </asp:RadioButtonList>
        Số đến: <asp:TextBox ID="txtSoVanBanDen" runat="server" /><br />
        Số, ký hiệu: <asp:TextBox ID="txtSoVanBanGoc" runat="server" /><br />
        Ngày văn bản: <telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /><br />
        Nơi gửi: <asp:TextBox ID="txtNoiGui" runat="server" /><br />
        Hạn xử lý: <telerik:RadDatePicker ID="rdpHanXuLy" runat="server" /><br />
        Loại văn bản: <telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /><br />
        Trích yếu: <asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" /><br />
        Độ mật: <telerik:RadComboBox ID="rcbMucMat" runat="server" /> Độ khẩn: <telerik:RadComboBox ID="rcbMucKhan" runat="server" /><br />
        Tệp đính kèm từ trục:
        <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
            <MasterTableView DataKeyNames="Id"><Columns><telerik:GridBoundColumn UniqueName="Name" DataField="Name" HeaderText="Tên tệp" /></Columns></MasterTableView>
        </telerik:RadGrid>
        Thêm tệp: <telerik:RadAsyncUpload ID="rauFiles" runat="server" /><br />
        <asp:CheckBox ID="cbIsSyncLTB" runat="server" Checked="true" /> <asp:Label ID="Label1" runat="server" Text="Báo &quot;Đã tiếp nhận&quot; lên trục liên thông" />
    </p>
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" />
</asp:Content>
