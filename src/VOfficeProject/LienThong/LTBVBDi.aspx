<%@ Page Title="Văn bản đi liên thông" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="VOfficeProject.LienThong.LTBVBDi" %>
<%@ Register Src="~/LienThong/wsLienThongDiDetail.ascx" TagPrefix="uc" TagName="wsLienThongDiDetail" %>
<asp:Content ContentPlaceHolderID="HeadContent" runat="server"><script type="text/javascript" src="/LienThong/LienThong.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div>
        <asp:HyperLink ID="hlLayLai" runat="server" Visible="false" NavigateUrl="#" onclick="return openOnSelected('/LienThong/LTBVBDi_LayLaiVBDV.aspx','LayLaiDialog');">Yêu cầu lấy lại</asp:HyperLink>
        <asp:TextBox ID="txtSearchKey" runat="server" /><asp:Button ID="btnSearch" runat="server" Text="Tìm kiếm" OnClick="btnSearch_Click" />
    </div>
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows><telerik:RadWindow ID="LayLaiDialog" runat="server" Title="Yêu cầu lấy lại văn bản" Width="800px" Height="500px" /></Windows>
    </telerik:RadWindowManager>
    <telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" OnAjaxRequest="RadAjaxManager1_AjaxRequest" />
    <telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnNeedDataSource="RadGrid1_NeedDataSource" OnItemDataBound="RadGrid1_ItemDataBound" OnItemCommand="RadGrid1_ItemCommand"
        OnSelectedIndexChanged="RadGrid1_SelectedIndexChanged" OnPreRender="RadGrid1_PreRender">
        <ClientSettings EnablePostBackOnRowClick="true"><Selecting AllowRowSelect="true" /></ClientSettings>
        <MasterTableView DataKeyNames="DocId" ClientDataKeyNames="DocId">
            <Columns>
                <telerik:GridBoundColumn DataField="Code" UniqueName="Code" HeaderText="Số ký hiệu" />
                <telerik:GridBoundColumn DataField="PromulgationDate" HeaderText="Ngày ban hành" DataFormatString="{0:dd/MM/yyyy}" />
                <telerik:GridBoundColumn DataField="Subject" HeaderText="Trích yếu" />
                <telerik:GridBoundColumn DataField="DocumentTypeName" HeaderText="Loại văn bản" />
                <telerik:GridBoundColumn DataField="SignerInfoFullName" HeaderText="Người ký" />
                <telerik:GridBoundColumn DataField="CreateDate" HeaderText="Ngày gửi" DataFormatString="{0:dd/MM/yyyy HH:mm}" />
                <telerik:GridBoundColumn DataField="IsDone" UniqueName="IsDone" HeaderText="Trạng thái gửi" />
                <telerik:GridBoundColumn DataField="DanhSachNguoiXem" UniqueName="DanhSachNguoiXem" Display="false" />
            </Columns>
        </MasterTableView>
    </telerik:RadGrid>
    <uc:wsLienThongDiDetail ID="vDetail" runat="server" />
</asp:Content>
