<%@ Page Title="Trạng thái văn bản liên thông" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.LienThong.LTBLogs" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Button ID="btnSearch" runat="server" Text="Làm mới" OnClick="btnSearch_Click" />
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound">
        <MasterTableView DataKeyNames="DocId">
            <Columns>
                <telerik:GridBoundColumn DataField="ResponseForCode" HeaderText="Số ký hiệu" />
                <telerik:GridBoundColumn DataField="ResponseForPromulgationDate" HeaderText="Ngày ban hành" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="FromOrganId" HeaderText="Đơn vị" />
                <telerik:GridBoundColumn DataField="StatusCode" HeaderText="Trạng thái" />
                <telerik:GridBoundColumn DataField="Description" HeaderText="Mô tả" />
                <telerik:GridBoundColumn DataField="ReceiveDate" HeaderText="Thời gian" DataFormatString="{0:dd/MM/yyyy HH:mm}" />
                <telerik:GridBoundColumn DataField="StaffInfoDepartment" HeaderText="Phòng ban" />
                <telerik:GridBoundColumn DataField="StaffInfoStaff" HeaderText="Người xử lý" />
                <telerik:GridBoundColumn DataField="StaftInfoMobile" HeaderText="Điện thoại" />
                <telerik:GridBoundColumn DataField="StaffInfoEmail" HeaderText="Email" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
