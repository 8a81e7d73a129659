<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.Popup.DanhMucLinhVucCaNhan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div><asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Đóng</asp:LinkButton></div>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnNeedDataSource="RadGrid1_NeedDataSource" OnDeleteCommand="Radgrid1_DeleteCommand">
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridBoundColumn DataField="Ten" HeaderText="Lĩnh vực cá nhân" />
                <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Xóa" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
