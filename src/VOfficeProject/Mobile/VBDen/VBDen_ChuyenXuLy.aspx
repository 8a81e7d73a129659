<%@ Page Title="Chuyển xử lý văn bản đến" Language="C#" MasterPageFile="~/Mobile/MobileMaster.Master" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDen.VBDen_ChuyenXuLy" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Chuyển xử lý văn bản đến</h3>
    <asp:LinkButton ID="hlSubmit" runat="server" Text="Chuyển xử lý" OnClick="hlSubmit_Click" /> | <asp:LinkButton ID="hlClose" runat="server" Text="Quay lại" OnClick="hlClose_Click" />
    <br /><asp:Label ID="lblStatus" runat="server" ForeColor="Red" />
    Ý kiến: <asp:TextBox ID="txtYKienXuLy" runat="server" TextMode="MultiLine" Rows="3" /><br />
    <telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1">
        <Tabs><telerik:RadTab Text="Chuyển xử lý" Selected="true" /><telerik:RadTab Text="Ký số phê duyệt" /></Tabs>
    </telerik:RadTabStrip>
    <telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageView1" runat="server">
            Loại văn bản: <asp:Label ID="lblPhanLoai" runat="server" /><br />
            Số, ký hiệu: <asp:Label ID="lblSoVanBanGoc" runat="server" /><br />
            Trích yếu: <asp:Label ID="lblTrichYeu" runat="server" /><br />
            Trạng thái của tôi: <asp:DropDownList ID="rcbTrangThaiXuLy" runat="server">
                <asp:ListItem Text="Đã giao xử lý" /><asp:ListItem Text="Đang xử lý" /><asp:ListItem Text="Đã xử lý" /><asp:ListItem Text="Để biết" />
            </asp:DropDownList><br />
            Khối: <asp:RadioButtonList ID="rbIsDang" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rbIsDang_SelectedIndexChanged">
                <asp:ListItem Text="Chính quyền" Value="0" Selected="True" /><asp:ListItem Text="Đảng" Value="1" />
            </asp:RadioButtonList>
            Vai trò của người được chọn:
            <telerik:RadButton ID="rdCT" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chủ trì" />
            <telerik:RadButton ID="rbCD" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Chỉ đạo" />
            <telerik:RadButton ID="rdXLC" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Xử lý chính" />
            <telerik:RadButton ID="rdPH" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Phối hợp" />
            <telerik:RadButton ID="rdpDeBiet" runat="server" ToggleType="Radio" GroupName="VaiTro" Text="Để biết" /><br />
            <asp:CheckBox ID="cbCheckAllLXL" runat="server" Text="Chọn tất cả các phòng (để biết)" AutoPostBack="true" OnCheckedChanged="cbCheckAllLXL_CheckedChanged" />
            <telerik:RadTreeView ID="rtvUserByPhongBan" runat="server" CheckBoxes="true" OnNodeCheck="rtvUserByPhongBan_NodeCheck" OnNodeDataBound="rtvUserByPhongBan_NodeDataBound" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageView2" runat="server">
            Tệp ký: <telerik:RadComboBox ID="rcbFilesLst" runat="server" AutoPostBack="true" OnSelectedIndexChanged="rcbFilesLst_SelectedIndexChanged" /><br />
            Trang: <input type="button" value="&lt;" onclick="movePage('txtPageNum', -1)" /> <asp:TextBox ID="txtPageNum" runat="server" Text="1" Columns="3" /> <input type="button" value="&gt;" onclick="movePage('txtPageNum', 1)" /><br />
            Vị trí chữ ký (x, y): <asp:TextBox ID="txtSigX" runat="server" Columns="4" /> <asp:TextBox ID="txtSigY" runat="server" Columns="4" />
            trên trang rộng <asp:TextBox ID="txtPageWidth" runat="server" Text="357" Columns="4" /> cao <asp:TextBox ID="txtPageHeight" runat="server" Text="505" Columns="4" /><br />
            Mã PIN: <asp:TextBox ID="txtPIN" runat="server" TextMode="Password" /> <asp:Button ID="btnKySo" runat="server" Text="Ký số" OnClick="btnKySo_Click" />
            <telerik:RadCodeBlock runat="server">
                <% if (sigImageurl != "") { %><br />Chữ ký: <img src="<%= sigImageurl %>" alt="" style="max-height:60px" /><% } %>
                <% if (url != "") { %><br /><a href="<%= url %>" target="_blank">Mở tệp</a><br /><iframe src="<%= url %>" style="width:100%;height:480px"></iframe><% } %>
            </telerik:RadCodeBlock>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
