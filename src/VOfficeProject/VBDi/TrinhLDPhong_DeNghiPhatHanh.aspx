<%@ Page Title="Đề nghị phát hành" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.TrinhLDPhong_DeNghiPhatHanh" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/VBDi/VBDi.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="TimVBDen" runat="server" Title="Chọn văn bản đến" NavigateUrl="/VBDi/TrinhLDPhong_ChonVB.aspx" /></Windows>
    </telerik:RadWindowManager>
    <div>
        <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Đề nghị phát hành</asp:LinkButton>
        <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    </div>
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs><telerik:RadTab Text="Văn bản" Selected="true" /><telerik:RadTab Text="Ký số" /></Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            <table>
                <tr><td>Trả lời văn bản đến:</td><td><asp:CheckBox ID="chkIsTraLoiCongVan" runat="server" />
                    <asp:TextBox ID="txtTraLoiCongVan" runat="server" ReadOnly="true" />
                    <input type="button" value="Chọn văn bản đến" onclick="radopen(null, 'TimVBDen');" />
                    <asp:Button ID="btnTimVB" runat="server" Text="Tìm văn bản" OnClick="btnTimVB_Click" Visible="false" />
                    <asp:HiddenField ID="hdTraLoiCongVanList" runat="server" /><asp:HiddenField ID="hdTraLoiCongVanListOld" runat="server" /></td></tr>
                <tr><td>Trích yếu (*):</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" /></td></tr>
                <tr><td>Cấp ký:</td><td><telerik:RadComboBox ID="rcbCapKy" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbCapKy_SelectedIndexChanged" /></td></tr>
                <tr><td>Phòng soạn thảo:</td><td><telerik:RadComboBox ID="rcbPhongSoanThao" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongSoanThao_SelectedIndexChanged" /></td></tr>
                <tr><td>Người ký:</td><td><telerik:RadComboBox ID="rcbLD" runat="server" /></td></tr>
                <tr><td>Ý kiến:</td><td><asp:TextBox ID="txtYKien" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
            </table>
            <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                <MasterTableView DataKeyNames="Id">
                    <Columns>
                        <telerik:GridBoundColumn DataField="Name" HeaderText="Tệp đính kèm" />
                        <telerik:GridButtonColumn CommandName="Delete" Text="Xóa" />
                    </Columns>
                </MasterTableView>
            </telerik:RadGrid>
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" DataFieldID="NodeID" DataFieldParentID="ParentNode" DataTextField="Title" DataValueField="NodeID" OnNodeDataBound="rtvLuongXuLy_NodeDataBound" />
            Tệp xem trước: <telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" />
            <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><a href="<%: url %>" target="_blank"><%: url %></a>
                <span class="kyso" data-file="<%: FileName %>" data-upload="<%: FileUploadHandler %>" data-auth="<%: AuthWS %>" data-signer="<%: SignerInfo %>" data-number="<%: DocNumber %>" data-issued="<%: IssuedDate %>" data-image="<%: sigImageurl %>"></span></telerik:RadCodeBlock>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView1" runat="server">
            Tệp ký: <telerik:RadComboBox ID="rcbFilesLstKySo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLstKySo_SelectedIndexChanged" />
            Trang: <asp:TextBox ID="txtPageNum" runat="server" Text="1" Columns="3" />
            Mã PIN: <asp:TextBox ID="txtPIN" runat="server" TextMode="Password" />
            <asp:Button ID="btnKySo" runat="server" Text="Ký số" OnClick="btnKySo_Click" />
            <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server"><a href="<%: urlx %>" target="_blank"><%: urlx %></a> <img src="<%: sigImageurl %>" alt="" style="width:<%: signwidth %>;height:<%: signheight %>" /></telerik:RadCodeBlock>
            Khổ trang: <asp:TextBox ID="txtPageWidth" runat="server" Text="595" Columns="4" /> x <asp:TextBox ID="txtPageHeight" runat="server" Text="842" Columns="4" />
            Vị trí chữ ký: <asp:TextBox ID="txtSigX" runat="server" Columns="4" /> , <asp:TextBox ID="txtSigY" runat="server" Columns="4" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
