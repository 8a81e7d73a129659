<%@ Page Title="Trình ký văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.TrinhLDPhong_TrinhKy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Trình ký</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
                <Tabs><telerik:RadTab Text="Trình ký" Selected="true" /><telerik:RadTab Text="Ký số" /></Tabs>
            </telerik:RadTabStrip>
            <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
                <telerik:RadPageView ID="PageView1" runat="server">
                    <table>
                        <tr><td>Ngày khởi thảo:</td><td><asp:Label ID="lblNgayKhoiThao" runat="server" /></td></tr>
                        <tr><td>Loại văn bản:</td><td><asp:Label ID="lblLoaiVanBan" runat="server" /></td></tr>
                        <tr><td>Người ký:</td><td><asp:Label ID="lblLanhDao" runat="server" /></td></tr>
                        <tr><td>Phòng soạn thảo:</td><td><asp:Label ID="lblNoiBanHanh" runat="server" /></td></tr>
                        <tr><td>Trích yếu:</td><td><asp:Label ID="lblTrichYeu" runat="server" /></td></tr>
                        <tr><td>Đính kèm:</td><td><asp:Label ID="lblDinhKem" runat="server" /></td></tr>
                        <tr><td>Ý kiến:</td><td><asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
                        <tr><td>Thêm tệp:</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
                        <tr><td><asp:Label ID="Label1" runat="server" Text="Tệp xem trước:" /></td><td><telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" />
                            <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><a href="<%: url %>" target="_blank"><%: url %></a>
                                <span class="kyso" data-file="<%: FileName %>" data-upload="<%: FileUploadHandler %>" data-auth="<%: AuthWS %>" data-signer="<%: SignerInfo %>" data-number="<%: DocNumber %>" data-issued="<%: IssuedDate %>" data-image="<%: sigImageurl %>"></span></telerik:RadCodeBlock></td></tr>
                        <tr><td>Lãnh đạo ký duyệt:</td><td><telerik:RadComboBox ID="rcbLD" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLD_SelectedIndexChanged" /></td></tr>
                    </table>
                    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
                </telerik:RadPageView>
                <telerik:RadPageView ID="RadPageView1" runat="server">
                    Tệp ký: <telerik:RadComboBox ID="rcbFilesLstKySo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLstKySo_SelectedIndexChanged" />
                    <asp:Button ID="btnPrev" runat="server" Text="Trang trước" OnClientClick="return false;" /><asp:Button ID="btnNext" runat="server" Text="Trang sau" OnClientClick="return false;" />
                    Trang: <asp:TextBox ID="txtPageNum" runat="server" Text="1" Columns="3" />
                    Mã PIN: <asp:TextBox ID="txtPIN" runat="server" TextMode="Password" />
                    <asp:Button ID="btnKySo" runat="server" Text="Ký số" OnClick="btnKySo_Click" />
                    <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server"><a href="<%: urlx %>" target="_blank"><%: urlx %></a> <img src="<%: sigImageurl %>" alt="" style="width:<%: signwidth %>;height:<%: signheight %>" /></telerik:RadCodeBlock>
                    Khổ trang: <asp:TextBox ID="txtPageWidth" runat="server" Text="595" Columns="4" /> x <asp:TextBox ID="txtPageHeight" runat="server" Text="842" Columns="4" />
                    Vị trí chữ ký: <asp:TextBox ID="txtSigX" runat="server" Columns="4" /> , <asp:TextBox ID="txtSigY" runat="server" Columns="4" />
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
