<%@ Page Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.TNNB.TinNhanNoiBo_ChonTaiKhoan" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <div>
        <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Chọn</asp:LinkButton>
        <asp:LinkButton ID="hlClose" runat="server" OnClick="hlClose_Click">Quay lại</asp:LinkButton>
    </div>
    <table>
        <tr><td>Tài khoản</td><td><asp:TextBox ID="txtTaiKhoan" runat="server" /></td><td>Chức vụ</td><td><asp:TextBox ID="txtChucVu" runat="server" /></td></tr>
        <tr><td>Họ và tên</td><td><asp:TextBox ID="txtHoVaTen" runat="server" /></td><td>Phòng, đơn vị</td><td><asp:TextBox ID="txtPhongBan" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnTimVB" runat="server" Text="Tìm" OnClick="btnTimVB_Click" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowMultiRowSelection="true" OnNeedDataSource="RadGrid1_NeedDataSource">
        <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="UserName">
            <Columns>
                <telerik:GridClientSelectColumn UniqueName="Chon" />
                <telerik:GridBoundColumn DataField="UserName" UniqueName="UserName" HeaderText="Tài khoản" />
                <telerik:GridBoundColumn DataField="TenTaiKhoan" HeaderText="Họ và tên" />
                <telerik:GridBoundColumn DataField="ChucVu" HeaderText="Chức vụ" />
                <telerik:GridBoundColumn DataField="TenPhongBan" HeaderText="Phòng, đơn vị" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
</asp:Content>
