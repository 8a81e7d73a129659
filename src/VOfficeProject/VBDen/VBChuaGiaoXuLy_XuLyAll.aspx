<%@ Page Title="Cập nhật trạng thái nhiều văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDen.VBChuaGiaoXuLy_XuLyAll" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Cập nhật" OnClick="hlSubmit_Click" />
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <telerik:RadGrid ID="rgVBList" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgVBList_NeedDataSource">
        <MasterTableView DataKeyNames="Id">
            <Columns>
                <telerik:GridBoundColumn DataField="SoGhiSo" HeaderText="Số, ký hiệu" />
                <telerik:GridBoundColumn DataField="TrichYeu" HeaderText="Trích yếu" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <table>
        <tr><td>Trạng thái xử lý</td><td>
            <telerik:RadComboBox ID="rcbTrangThaiXuLy" runat="server">
                <Items>
                    <telerik:RadComboBoxItem Text="Đã xử lý" Value="Đã xử lý" />
                    <telerik:RadComboBoxItem Text="Không xử lý" Value="Không xử lý" />
                </Items>
            </telerik:RadComboBox></td></tr>
        <tr><td>Ý kiến</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
    </table>
</asp:Content>
