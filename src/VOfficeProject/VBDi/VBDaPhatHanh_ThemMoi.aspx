<%@ Page Title="Thêm mới văn bản" Language="C#" MasterPageFile="~/Popup.Master" AutoEventWireup="true" Inherits="VOfficeProject.VBDi.VBDaPhatHanh_ThemMoi" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/VBDi/VBDi.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="TimVBDen" runat="server" Title="Chọn văn bản đến" NavigateUrl="/VBDi/TrinhLDPhong_ChonVB.aspx" /></Windows>
    </telerik:RadWindowManager>
    <telerik:RadSplitter ID="Radsplitter3" runat="server">
        <telerik:RadPane ID="Radpane1" runat="server">
            <asp:LinkButton ID="hlSubmit" runat="server" OnClick="hlSubmit_Click">Phát hành</asp:LinkButton>
            <asp:LinkButton ID="hlDraft" runat="server" OnClick="hlDraft_Click" Visible="false">Lưu nháp</asp:LinkButton>
            <asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
        </telerik:RadPane>
        <telerik:RadPane ID="Radpane2" runat="server">
            <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
                <Tabs><telerik:RadTab Text="Văn bản" Selected="true" /><telerik:RadTab Text="Liên thông" /></Tabs>
            </telerik:RadTabStrip>
            <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
                <telerik:RadPageView ID="PageView1" runat="server">
                    <table>
                        <tr><td>Văn bản của:</td><td><asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
                            <asp:ListItem Value="0" Text="Cảng vụ" /><asp:ListItem Value="1" Text="Đảng ủy" /></asp:RadioButtonList></td></tr>
                        <tr><td>Trả lời văn bản đến:</td><td><asp:CheckBox ID="chkIsTraLoiCongVan" runat="server" />
                            <asp:TextBox ID="txtTraLoiCongVan" runat="server" ReadOnly="true" />
                            <button id="btnTimVBDen" runat="server" type="button" onclick="radopen(null, 'TimVBDen');">Chọn văn bản đến</button>
                            <asp:HiddenField ID="hdTraLoiCongVanList" runat="server" /><asp:HiddenField ID="hdTraLoiCongVanListOld" runat="server" /></td></tr>
                        <tr><td>Loại văn bản:</td><td><telerik:RadComboBox ID="rcbLoaiVanBan" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLoaiVanBan_SelectedIndexChanged" /></td></tr>
                        <tr><td>Số ký hiệu:</td><td><asp:TextBox ID="txtSoVanBan" runat="server" Columns="5" />/<asp:TextBox ID="txtSoVanBan2" runat="server" Columns="5" />-<asp:TextBox ID="txtSoVanBan3" runat="server" Columns="8" />-<asp:TextBox ID="txtSoVanBan4" runat="server" Columns="5" /></td></tr>
                        <tr><td>Ngày ban hành:</td><td><telerik:RadDatePicker ID="rdpNgayBanHanh" runat="server" /></td></tr>
                        <tr><td>Phòng soạn thảo:</td><td><telerik:RadComboBox ID="rcbPhongSoanThao" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbPhongSoanThao_SelectedIndexChanged" /></td></tr>
                        <tr><td>Trích yếu (*):</td><td><asp:TextBox ID="txtTrichYeu" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                        <tr><td>Người ký:</td><td><telerik:RadComboBox ID="rcbLD" runat="server" /></td></tr>
                        <tr><td>Độ mật:</td><td><asp:RadioButtonList ID="rblMucMat" runat="server" RepeatDirection="Horizontal" /></td></tr>
                        <tr><td>Độ khẩn:</td><td><asp:RadioButtonList ID="rblMucKhan" runat="server" RepeatDirection="Horizontal" /></td></tr>
                        <tr><td>Số trang, số bản:</td><td><asp:TextBox ID="txtSoTrang" runat="server" Columns="4" /> <asp:TextBox ID="txtSoBan" runat="server" Columns="4" /></td></tr>
                        <tr><td>Ghi chú:</td><td><asp:TextBox ID="txtYKien" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
                        <tr><td>Đính kèm (*):</td><td><telerik:RadAsyncUpload ID="rauFiles" runat="server" MultipleFileSelection="Automatic" /></td></tr>
                    </table>
                    <telerik:RadGrid ID="rgDinhKem" runat="server" AutoGenerateColumns="false" OnNeedDataSource="rgDinhKem_NeedDataSource" OnItemCommand="rgDinhKem_ItemCommand">
                        <MasterTableView DataKeyNames="Id"><Columns><telerik:GridBoundColumn DataField="Name" HeaderText="Tệp đính kèm" /><telerik:GridButtonColumn CommandName="Delete" Text="Xóa" /></Columns></MasterTableView>
                    </telerik:RadGrid>
                    Nơi nhận nội bộ: <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
                    <telerik:RadTreeView ID="rtvLuongXuLy" runat="server" CheckBoxes="true" />
                </telerik:RadPageView>
                <telerik:RadPageView ID="RadPageView1" runat="server">
                    <table>
                        <tr><td>Loại nghiệp vụ:</td><td><telerik:RadComboBox ID="rcbLoaiNghiepVu" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbLoaiNghiepVu_SelectedIndexChanged" /></td></tr>
                        <tr><td>Loại chỉ đạo:</td><td><telerik:RadComboBox ID="rcbSteeringType" runat="server"><Items>
                            <telerik:RadComboBoxItem Text="Không phải là chỉ đạo" Value="0" /><telerik:RadComboBoxItem Text="Chỉ đạo" Value="1" /><telerik:RadComboBoxItem Text="Báo cáo chỉ đạo" Value="2" /></Items></telerik:RadComboBox></td></tr>
                        <tr><td>Gửi kèm bản giấy:</td><td><asp:CheckBox ID="rcbIsPager" runat="server" /></td></tr>
                        <tr><td>Lý do:</td><td><asp:TextBox ID="txtDocReason" runat="server" Columns="60" /></td></tr>
                    </table>
                    <div id="divThuHoi" runat="server" visible="false">Văn bản thu hồi:
                        <telerik:RadComboBox ID="rcbChoiceVBTHuHoi" runat="server" EnableLoadOnDemand="true" OnItemsRequested="rcbChoiceVBTHuHoi_ItemsRequested" OnItemDataBound="rcbChoiceVBTHuHoi_ItemDataBound" OnSelectedIndexChanged="rcbChoiceVBTHuHoi_SelectedIndexChanged" />
                        <telerik:RadListBox ID="rlbThuHoi" runat="server" />
                    </div>
                    <div id="divThayThe" runat="server" visible="false">Văn bản thay thế:
                        <telerik:RadComboBox ID="rcbChoiceVBThayThe" runat="server" EnableLoadOnDemand="true" OnItemsRequested="rcbChoiceVBThayThe_ItemsRequested" OnItemDataBound="rcbChoiceVBThayThe_ItemDataBound" OnSelectedIndexChanged="rcbChoiceVBThayThe_SelectedIndexChanged" />
                        <telerik:RadListBox ID="rlbChoiceThayThe" runat="server" />
                    </div>
                    <div>Đơn vị nhận liên thông:
                        <telerik:RadComboBox ID="rcbChoiceDVN" runat="server" EnableLoadOnDemand="true" OnItemsRequested="rcbChoiceDVN_ItemsRequested" OnItemDataBound="rcbChoiceDVN_ItemDataBound" OnSelectedIndexChanged="rcbChoiceDVN_SelectedIndexChanged" />
                        <telerik:RadListBox ID="rlbDVN" runat="server" />
                    </div>
                    <div>Nơi nhận khác: <telerik:RadAutoCompleteBox ID="racNoiNhanKhac" runat="server"><WebServiceSettings Path="VBDaPhatHanh_ThemMoi.aspx" Method="GetNoiNhanKhac" /></telerik:RadAutoCompleteBox></div>
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </telerik:RadPane>
    </telerik:RadSplitter>
</asp:Content>
