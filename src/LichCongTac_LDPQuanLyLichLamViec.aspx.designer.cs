public partial class LichCongTac_LDPQuanLyLichLamViec
{
    protected global::System.Web.UI.WebControls.LinkButton hlXoa;
    protected global::Telerik.Web.UI.RadDatePicker rdpTuNgay;
    protected global::Telerik.Web.UI.RadComboBox rcbLD;
    protected global::Telerik.Web.UI.RadDatePicker rdpDenNgay;
    protected global::System.Web.UI.WebControls.Button btnTimKiem;
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::Telerik.Web.UI.RadGrid rgLichLamViec;
}
