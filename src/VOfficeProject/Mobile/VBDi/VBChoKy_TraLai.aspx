<%@ Page Title="Trả lại văn bản" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDi.VBChoKy_TraLai" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Trả lại văn bản</h3>
    <asp:LinkButton ID="lnkTraLai" runat="server" Text="Trả lại" OnClick="lnkTraLaiClick" /> | <asp:LinkButton ID="hlBack" runat="server" Text="Quay lại" OnClick="hlBack_Click" />
    <p>
        Đơn vị soạn thảo: <asp:Label ID="lblNoiBanHanh" runat="server" /><br />
        Trích yếu: <asp:Label ID="lblTrichYeu" runat="server" /><br />
        Đính kèm: <asp:Label ID="lblDinhKem" runat="server" /><br />
        Lý do trả lại: <asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" />
    </p>
</asp:Content>
