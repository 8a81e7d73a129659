public partial class LichCongTac_QuanLyLichLamViec
{
    protected global::Telerik.Web.UI.RadCodeBlock code1;

    protected global::Telerik.Web.UI.RadSplitter Radsplitter3;

    protected global::Telerik.Web.UI.RadPane Radpane1;

    protected global::System.Web.UI.WebControls.LinkButton hlXoa;

    protected global::Telerik.Web.UI.RadPane Radpane2;

    protected global::Telerik.Web.UI.RadDatePicker rdpTuNgay;

    protected global::Telerik.Web.UI.RadComboBox rcbLD;

    protected global::Telerik.Web.UI.RadDatePicker rdpDenNgay;

    protected global::System.Web.UI.WebControls.Button btnTimKiem;

    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;

    protected global::Telerik.Web.UI.RadAjaxLoadingPanel LoadingPanel1;

    protected global::Telerik.Web.UI.RadGrid rgLichLamViec;
}
