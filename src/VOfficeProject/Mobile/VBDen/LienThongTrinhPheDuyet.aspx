<%@ Page Title="Trình lãnh đạo phê duyệt" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDen.LienThongTrinhPheDuyet" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Trình lãnh đạo phê duyệt</h3>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Trình duyệt" OnClick="hlSubmit_Click" /> | <asp:LinkButton ID="hlClose" runat="server" Text="Quay lại" OnClick="hlClose_Click" />
    <br /><asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <p>
        Loại văn bản: <asp:Label ID="lblPhanLoai" runat="server" /><br />
        Số, ký hiệu: <asp:Label ID="lblSoVanBanGoc" runat="server" /><br />
        Trích yếu: <asp:Label ID="lblTrichYeu" runat="server" /><br />
        Lãnh đạo phê duyệt: <telerik:RadComboBox ID="rcbLD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLD_SelectedIndexChanged" />
    </p>
    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
</asp:Content>
