<%@ Page Title="Cho ý kiến" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDen.VBDen_ChoYKien" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Cho ý kiến văn bản đến</h3>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Gửi" OnClick="hlSubmit_Click" /> | <asp:LinkButton ID="hlClose" runat="server" Text="Quay lại" OnClick="hlClose_Click" />
    <br /><asp:Label ID="lblStatus" runat="server" ForeColor="Red" Visible="false" />
    <p>
        Loại văn bản: <asp:Label ID="lblPhanLoai" runat="server" /><br />
        Số, ký hiệu: <asp:Label ID="lblSoVanBanGoc" runat="server" /><br />
        Trích yếu: <asp:Label ID="lblTrichYeu" runat="server" /><br />
        Trạng thái: <asp:DropDownList ID="rcbTrangThaiXuLy" runat="server">
            <asp:ListItem Text="Đang xử lý" /><asp:ListItem Text="Đã giao xử lý" /><asp:ListItem Text="Đã xử lý" /><asp:ListItem Text="Để biết" />
        </asp:DropDownList><br />
        Ý kiến: <asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="4" />
    </p>
</asp:Content>
