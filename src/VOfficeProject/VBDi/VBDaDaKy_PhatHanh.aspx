<%@ Page Title="Phát hành văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VBDi_VBDaDaKy_PhatHanh" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="ChonVBDialog" runat="server" Title="Chọn văn bản đến" NavigateUrl="/VBDi/TrinhLDPhong_ChonVB.aspx" Width="900px" Height="550px" />
        </Windows>
    </telerik:RadWindowManager>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Phát hành" OnClick="hlSubmit_Click" />
    <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs>
            <telerik:RadTab Text="Thông tin văn bản" Selected="true" />
            <telerik:RadTab Text="Liên thông" />
            <telerik:RadTab Text="Ký trực tiếp" />
        </Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            <table>
                <tr><td>Khối</td><td>
                    <asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
                        <asp:ListItem Text="Cảng vụ" Value="0" Selected="True" />
                        <asp:ListItem Text="Đảng" Value="1" />
                    </asp:RadioButtonList></td></tr>
                <tr><td>Trả lời văn bản đến</td><td>
                    <asp:CheckBox ID="chkIsTraLoiCongVan" runat="server" Checked="true" />
                    <asp:TextBox ID="txtTraLoiCongVan" runat="server" Columns="50" />
                    <button id="btnTimVBDen" runat="server" type="button" onclick="radopen(null, 'ChonVBDialog'); return false;">Tìm VB</button>
                    <asp:HiddenField ID="hdTraLoiCongVanList" runat="server" />
                    <asp:HiddenField ID="hdTraLoiCongVanListOld" runat="server" /></td></tr>
                <tr><td>Loại văn bản</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLoaiVanBan_SelectedIndexChanged" /></td></tr>
                <tr><td>Số, ký hiệu</td><td>
                    <asp:TextBox ID="txtSoVanBan" runat="server" Columns="6" /> /
                    <asp:TextBox ID="txtSoVanBan2" runat="server" Columns="6" /> -
                    <asp:TextBox ID="txtSoVanBan3" runat="server" Columns="8" /> -
                    <asp:TextBox ID="txtSoVanBan4" runat="server" Columns="6" /></td></tr>
                <tr><td>Ngày ban hành</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
                <tr><td>Đơn vị soạn thảo</td><td><telerik:RadComboBox ID="rcbPhongSoanThao" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongSoanThao_SelectedIndexChanged" /></td></tr>
                <tr><td>Trích yếu</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td>Người ký</td><td><telerik:RadComboBox ID="rcbLD" runat="server" /></td></tr>
                <tr><td>Độ mật</td><td><asp:RadioButtonList ID="rblMucMat" runat="server" RepeatDirection="Horizontal" /></td></tr>
                <tr><td>Độ khẩn</td><td><asp:RadioButtonList ID="rblMucKhan" runat="server" RepeatDirection="Horizontal" /></td></tr>
                <tr><td>Số trang / Số bản</td><td><asp:TextBox ID="txtSoTrang" runat="server" Columns="4" /> <asp:TextBox ID="txtSoBan" runat="server" Columns="4" /></td></tr>
                <tr><td>Ghi chú</td><td><asp:TextBox ID="txtYKien" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
                <tr><td>Thông báo</td><td>
                    <asp:CheckBox ID="cbIsMessage" runat="server" Text="Tin nhắn" />
                    <asp:CheckBox ID="rcbSMS" runat="server" Text="SMS" />
                    <asp:CheckBox ID="rcbEmail" runat="server" Text="Email" /></td></tr>
                <tr><td>Tệp đính kèm</td><td>
                    <telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" />
                    <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                        <MasterTableView DataKeyNames="Id">
                            <Columns>
                                <telerik:GridTemplateColumn UniqueName="Name" HeaderText="Tệp">
                                    <ItemTemplate><a href='<%# Eval("Path") %>' target="_blank"><%# Eval("Name") %></a></ItemTemplate>
                                </telerik:GridTemplateColumn>
                                <telerik:GridButtonColumn UniqueName="Delete" CommandName="Delete" Text="Xóa" />
                            </Columns>
                        </MasterTableView>
                    </telerik:RadGrid></td></tr>
                <tr><td>Nơi nhận nội bộ</td><td>
                    <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
                    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" CheckBoxes="true" /></td></tr>
            </table>
            <div id="divKySo" runat="server">
                Tệp ký số: <telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" />
                <telerik:RadCodeBlock ID="RadCodeBlock1" runat="server">
                    <div id="kySo" data-upload="<%= FileUploadHandler %>" data-file="<%= FileName %>" data-auth="<%= AuthWS %>" data-number="<%= DocNumber %>" data-date="<%= IssuedDate %>" data-signer="<%= SignerInfo %>">
                        <a href="<%= FileName %>" target="_blank">Xem tệp</a> | Phiên ký: <%= FileUploadHandler %>
                    </div>
                </telerik:RadCodeBlock>
            </div>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView1" runat="server">
            <table>
                <tr><td>Loại nghiệp vụ</td><td><telerik:RadComboBox ID="rcbLoaiNghiepVu" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLoaiNghiepVu_SelectedIndexChanged" /></td></tr>
                <tr><td>Loại chỉ đạo</td><td>
                    <telerik:RadComboBox ID="rcbSteeringType" runat="server">
                        <Items>
                            <telerik:RadComboBoxItem Text="Không phải là chỉ đạo" Value="0" Selected="true" />
                            <telerik:RadComboBoxItem Text="Chỉ đạo" Value="1" />
                            <telerik:RadComboBoxItem Text="Báo cáo chỉ đạo" Value="2" />
                        </Items>
                    </telerik:RadComboBox></td></tr>
                <tr><td>Gửi kèm bản giấy</td><td><asp:CheckBox ID="rcbIsPager" runat="server" /></td></tr>
                <tr><td>Lý do</td><td><asp:TextBox ID="txtDocReason" runat="server" Columns="60" /></td></tr>
            </table>
            <div id="divThuHoi" runat="server" visible="false">
                Văn bản thu hồi: <telerik:RadComboBox ID="rcbChoiceVBTHuHoi" runat="server" EnableLoadOnDemand="true" AutoPostBack="true"
                    OnItemsRequested="rcbChoiceVBTHuHoi_ItemsRequested" OnItemDataBound="rcbChoiceVBTHuHoi_ItemDataBound" OnSelectedIndexChanged="rcbChoiceVBTHuHoi_SelectedIndexChanged" />
                <telerik:RadListBox ID="rlbThuHoi" runat="server" />
            </div>
            <div id="divThayThe" runat="server" visible="false">
                Văn bản thay thế: <telerik:RadComboBox ID="rcbChoiceVBThayThe" runat="server" EnableLoadOnDemand="true" AutoPostBack="true"
                    OnItemsRequested="rcbChoiceVBThayThe_ItemsRequested" OnItemDataBound="rcbChoiceVBThayThe_ItemDataBound" OnSelectedIndexChanged="rcbChoiceVBThayThe_SelectedIndexChanged" />
                <telerik:RadListBox ID="rlbChoiceThayThe" runat="server" />
            </div>
            <div>
                Đơn vị nhận: <telerik:RadComboBox ID="rcbChoiceDVN" runat="server" EnableLoadOnDemand="true" AutoPostBack="true"
                    OnItemsRequested="rcbChoiceDVN_ItemsRequested" OnItemDataBound="rcbChoiceDVN_ItemDataBound" OnSelectedIndexChanged="rcbChoiceDVN_SelectedIndexChanged" />
                <asp:LinkButton ID="hlAllCV" runat="server" Text="Tất cả cảng vụ" OnClick="hlAllCV_Click" />
                <telerik:RadListBox ID="rlbDVN" runat="server" />
            </div>
            <div>
                Nơi nhận khác: <telerik:RadAutoCompleteBox ID="racNoiNhanKhac" runat="server">
                    <WebServiceSettings Path="VBDaDaKy_PhatHanh.aspx" Method="GetNoiNhanKhac" />
                </telerik:RadAutoCompleteBox>
            </div>
        </telerik:RadPageView>
        <telerik:RadPageView ID="RadPageView2" runat="server">
            Tệp pdf: <telerik:RadComboBox ID="rcbFilePdfList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilePdfList_SelectedIndexChanged" />
            <asp:Button ID="btnPrev" runat="server" Text="Trang trước" UseSubmitBehavior="false" OnClientClick="return false;" />
            Trang <asp:TextBox ID="txtPageNum" runat="server" Text="1" Columns="3" />
            <asp:Button ID="btnNext" runat="server" Text="Trang sau" UseSubmitBehavior="false" OnClientClick="return false;" />
            Mã PIN <asp:TextBox ID="txtPIN" runat="server" TextMode="Password" />
            <asp:Button ID="btnKySo" runat="server" Text="Ký số" OnClick="btnKySo_Click" />
            <div>
                Kích thước trang <asp:TextBox ID="txtPageWidth" runat="server" Text="595" Columns="4" /> x <asp:TextBox ID="txtPageHeight" runat="server" Text="842" Columns="4" />
                Vị trí ký <asp:TextBox ID="txtSigX" runat="server" Columns="4" /> , <asp:TextBox ID="txtSigY" runat="server" Columns="4" />
            </div>
            <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
                <a href="<%= url %>" target="_blank">Xem tệp</a>
            </telerik:RadCodeBlock>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
