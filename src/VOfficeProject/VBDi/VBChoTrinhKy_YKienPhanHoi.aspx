<%@ Page Title="Ý kiến phản hồi" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDi_VBChoTrinhKy_YKienPhanHoi" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Gửi ý kiến" OnClick="hlSubmit_Click" />
    <table>
        <tr><td>Trích yếu</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
        <tr><td>Đính kèm</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
    </table>
    <table>
        <tr>
            <td style="vertical-align:top">
                <telerik:RadComboBox ID="rcbSelectUser" runat="server" />
                <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" />
            </td>
            <td style="vertical-align:top">
                <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="LoaiXuLy" Text="Chủ trì" />
                <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="LoaiXuLy" Text="Phối hợp" />
                <br />
                <asp:LinkButton ID="hlThemCB" runat="server" Text="Thêm vào luồng &gt;&gt;" OnClick="hlThemCB_Click" />
                <asp:LinkButton ID="hlXoaCB" runat="server" Text="Xóa khỏi luồng" OnClick="hlXoaCB_Click" />
                <asp:LinkButton ID="hlLamLai" runat="server" Text="Làm lại" OnClick="hlLamLai_Click" />
                <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID"
                    OnNodeDataBound="rtvLuongXuLy_NodeDataBound" OnNodeClick="rtvLuongXuLy_NodeClick" />
            </td>
        </tr>
    </table>
    Ý kiến:<br />
    <asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" Columns="70" />
    <br />Tệp đính kèm: <telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" />
</asp:Content>
