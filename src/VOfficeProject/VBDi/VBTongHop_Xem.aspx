<%@ Page Title="Xem văn bản đi" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDi_VBTongHop_Xem" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" ReadOnly="true" /></td></tr>
        <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" Enabled="false" /></td></tr>
        <tr><td>Người ký</td><td><telerik:RadComboBox ID="rcbLD" runat="server" Enabled="false" /></td></tr>
        <tr><td>Ghi chú</td><td><asp:TextBox ID="txtYKien" runat="server" TextMode="MultiLine" Rows="2" Columns="60" ReadOnly="true" /></td></tr>
        <tr><td>Tệp đính kèm</td><td>
            <telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" />
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp">
                            <ItemTemplate><a href='<%# Eval("Path") %>' target="_blank"><%# Eval("Name") %></a></ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Xóa" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid></td></tr>
        <tr><td>Luồng xử lý</td><td>
            <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" CheckBoxes="true" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" /></td></tr>
        <tr><td>Nơi nhận ngoài</td><td>
            <asp:CheckBox ID="cbCheckAllCDVNC" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllCDVNC_CheckedChanged" />
            <telerik:RadTreeView ID="rtvCacDonViNgoaiCuc" runat="server" CheckBoxes="true" /></td></tr>
    </table>
</asp:Content>
