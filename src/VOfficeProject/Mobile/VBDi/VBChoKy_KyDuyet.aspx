<%@ Page Title="Ký duyệt văn bản" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDi.VBChoKy_KyDuyet" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Ký duyệt văn bản</h3>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Ký duyệt" OnClick="hlSubmit_Click" /> | <asp:LinkButton ID="hlClose" runat="server" Text="Quay lại" OnClick="hlClose_Click" />
    <br /><asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <p>
            Trích yếu: <asp:Label ID="lblTrichYeu" runat="server" /><br />
            Tệp ký: <telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" /><br />
            Trang: <asp:Button ID="btnPrev" runat="server" Text="&lt;" OnClientClick="return movePage('txtPageNum', -1)" /> <asp:TextBox ID="txtPageNum" runat="server" Text="1" Columns="3" /> <asp:Button ID="btnNext" runat="server" Text="&gt;" OnClientClick="return movePage('txtPageNum', 1)" /><br />
            Vị trí chữ ký (x, y): <asp:TextBox ID="txtSigX" runat="server" Columns="4" /> <asp:TextBox ID="txtSigY" runat="server" Columns="4" />
            trên trang rộng <asp:TextBox ID="txtPageWidth" runat="server" Text="357" Columns="4" /> cao <asp:TextBox ID="txtPageHeight" runat="server" Text="505" Columns="4" /><br />
            Mã PIN: <asp:TextBox ID="txtPIN" runat="server" TextMode="Password" /> <asp:Button ID="btnKySo" runat="server" Text="Ký số" OnClick="btnKySo_Click" />
            <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
                <% if (sigImageurl != "") { %><br />Chữ ký: <img src="<%= sigImageurl %>" alt="" style="max-height:60px" /><% } %>
                <% if (url != "") { %><br /><a href="<%= url %>" target="_blank">Mở tệp</a><br /><iframe src="<%= url %>" style="width:100%;height:480px"></iframe><% } %>
            </telerik:RadCodeBlock>
    </p>
</asp:Content>
