<%@ Page Title="Cập nhật trạng thái các văn bản đã chọn" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBNoiBo.VBChuaXuLy_XuLyAll" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Cập nhật</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <telerik:RadGrid ID="rgVBList" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgVBList_NeedDataSource">
                <MasterTableView DataKeyNames="Id"><Columns><telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số ký hiệu" /><telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" /></Columns></MasterTableView>
            </telerik:RadGrid>
            <table>
                <tr><td>Trạng thái xử lý:</td><td><telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server"><Items>
                    <telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" /><telerik:RadComboBoxItem Text="Không xử lý" Value="Không xử lý" /></Items></telerik:RadComboBox></td></tr>
                <tr><td>Ý kiến:</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
            </table>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
