<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.TNNB.TinNhanNoiBo_Detail" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Gửi</asp:LinkButton>
        <asp:LinkButton ID="LinkButton1" runat="server" OnClick="hlDraft_Click">Lưu nháp</asp:LinkButton>
    </div>
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <table>
        <tr><td>Gửi tới</td><td><asp:TextBox ID="txtGuiToi" runat="server" TextMode="MultiLine" Width="600px" />
            <asp:Button ID="btnTimVB" runat="server" Text="Chọn người nhận" OnClick="btnTimVB_Click" />
            <telerik:RadGrid ID="rgGuiToiLst" runat="server" AutoGenerateColumns="false" OnNeedDataSource="GuiToiLst_NeedDataSource" OnItemCommand="rgGuiToiLst_ItemCommand">
                <MasterTableView>
                    <Columns>
                        <telerik:GridBoundColumn UniqueName="Item" HeaderText="Người nhận" />
                        <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Bỏ" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid></td></tr>
        <tr><td>Tiêu đề (*)</td><td><asp:TextBox ID="txtTieuDe" runat="server" Width="600px" /></td></tr>
        <tr><td>Đính kèm</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" />
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp đính kèm">
                            <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# Eval("Path") %>' Text='<%# Eval("Name") %>' Target="_blank" /></ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Xóa" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid></td></tr>
        <tr><td>Nội dung</td><td><telerik:RadEditor ID="reNoiDung" runat="server" /></td></tr>
    </table>
</asp:Content>
