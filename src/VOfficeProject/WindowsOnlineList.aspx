<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.WindowsOnlineList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Người đang trực tuyến</h3>
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnNeedDataSource="RadGrid1_NeedDataSource">
        <MasterTableView>
            <Columns>
                <telerik:GridBoundColumn DataField="STT" HeaderText="STT" />
                <telerik:GridBoundColumn DataField="HoVaTen" HeaderText="Họ và tên" />
                <telerik:GridBoundColumn DataField="ChucVu" HeaderText="Chức vụ" />
                <telerik:GridBoundColumn DataField="Phong" HeaderText="Phòng" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
