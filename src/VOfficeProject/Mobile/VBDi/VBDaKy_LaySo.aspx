<%@ Page Title="Lấy số, phát hành văn bản" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDi.VBDaKy_LaySo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Lấy số, phát hành văn bản</h3>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Phát hành" OnClick="hlSubmit_Click" /> | <asp:LinkButton ID="hlClose" runat="server" Text="Quay lại" OnClick="hlBack_Click" />
    <br /><asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <br />Trích yếu: <asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" />
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs><telerik:RadTab Text="Số, ký hiệu" Selected="true" /><telerik:RadTab Text="Nơi nhận" /><telerik:RadTab Text="Đóng dấu" /></Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            Khối: <asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Text="Chính quyền" Value="0" Selected="True" /><asp:ListItem Text="Đảng" Value="1" />
            </asp:RadioButtonList>
            Trả lời công văn: <asp:TextBox ID="txtTraLoiCongVan" runat="server" ReadOnly="true" /><br />
            Loại văn bản: <telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLoaiVanBan_SelectedIndexChanged" /><br />
            Số: <asp:TextBox ID="txtSoVanBan" runat="server" Columns="5" /> / <asp:TextBox ID="txtSoVanBan2" runat="server" Columns="6" /> - <asp:TextBox ID="txtSoVanBan3" runat="server" Columns="6" /> - <asp:TextBox ID="txtSoVanBan4" runat="server" Columns="6" /><br />
            Ngày ban hành: <telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /><br />
            Đơn vị soạn thảo: <telerik:RadComboBox ID="rcbPhongSoanThao" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongSoanThao_SelectedIndexChanged" /><br />
            Người ký: <telerik:RadComboBox ID="rcbLD" runat="server" /><br />
            Nơi nhận nội bộ (để biết): <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
            <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" CheckBoxes="true" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView1" runat="server">
            Loại nghiệp vụ: <telerik:RadComboBox ID="rcbLoaiNghiepVu" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLoaiNghiepVu_SelectedIndexChanged" /><br />
            Chỉ đạo điều hành: <telerik:RadComboBox ID="rcbSteeringType" runat="server">
                <Items><telerik:RadComboBoxItem Text="Văn bản thông thường" Value="0" /><telerik:RadComboBoxItem Text="Văn bản chỉ đạo điều hành" Value="1" /></Items>
            </telerik:RadComboBox><br />
            <asp:CheckBox ID="rcbIsPager" runat="server" Text="Kèm văn bản giấy" /><br />
            Lý do: <asp:TextBox ID="txtDocReason" runat="server" /><br />
            <div id="divThuHoi" runat="server" visible="false">
                Văn bản thu hồi: <telerik:RadComboBox ID="rcbChoiceVBTHuHoi" runat="server" EnableLoadOnDemand="true" OnItemsRequested="rcbChoiceVBTHuHoi_ItemsRequested"
                    OnItemDataBound="rcbChoiceVBTHuHoi_ItemDataBound" OnSelectedIndexChanged="rcbChoiceVBTHuHoi_SelectedIndexChanged" />
                <telerik:RadListBox ID="rlbThuHoi" runat="server" />
            </div>
            <div id="divThayThe" runat="server" visible="false">
                Văn bản bị thay thế: <telerik:RadComboBox ID="rcbChoiceVBThayThe" runat="server" EnableLoadOnDemand="true" OnItemsRequested="rcbChoiceVBThayThe_ItemsRequested"
                    OnItemDataBound="rcbChoiceVBThayThe_ItemDataBound" OnSelectedIndexChanged="rcbChoiceVBThayThe_SelectedIndexChanged" />
                <telerik:RadListBox ID="rlbChoiceThayThe" runat="server" />
            </div>
            Nơi nhận liên thông: <asp:LinkButton ID="hlAllCV" runat="server" Text="Tất cả các cảng vụ" OnClick="hlAllCV_Click" /><br />
            <telerik:RadComboBox ID="rcbChoiceDVN" runat="server" EnableLoadOnDemand="true" OnItemsRequested="rcbChoiceDVN_ItemsRequested"
                OnItemDataBound="rcbChoiceDVN_ItemDataBound" OnSelectedIndexChanged="rcbChoiceDVN_SelectedIndexChanged" />
            <telerik:RadListBox ID="rlbDVN" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView2" runat="server">
            Tệp ký: <telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" /><br />
            Trang: <asp:Button ID="btnPrev" runat="server" Text="&lt;" OnClientClick="return movePage('txtPageNum', -1)" /> <asp:TextBox ID="txtPageNum" runat="server" Text="1" Columns="3" /> <asp:Button ID="btnNext" runat="server" Text="&gt;" OnClientClick="return movePage('txtPageNum', 1)" /><br />
            Vị trí chữ ký (x, y): <asp:TextBox ID="txtSigX" runat="server" Columns="4" /> <asp:TextBox ID="txtSigY" runat="server" Columns="4" />
            trên trang rộng <asp:TextBox ID="txtPageWidth" runat="server" Text="357" Columns="4" /> cao <asp:TextBox ID="txtPageHeight" runat="server" Text="505" Columns="4" /><br />
            Mã PIN: <asp:TextBox ID="txtPIN" runat="server" TextMode="Password" /> <asp:Button ID="btnKySo" runat="server" Text="Ký số" OnClick="btnKySo_Click" />
            <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
                <% if (sigImageurl != "") { %><br />Con dấu (<%= DongDauPhatHanh %>, <%= signwidthx %> x <%= signheightx %>): <img src="<%= sigImageurl %>" alt="" style="max-height:60px" /><% } %>
                <% if (url != "") { %><br /><a href="<%= url %>" target="_blank">Mở tệp</a><br /><iframe src="<%= url %>" style="width:100%;height:480px"></iframe><% } %>
            </telerik:RadCodeBlock>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
