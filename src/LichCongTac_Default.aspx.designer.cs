public partial class LichCongTac_Default
{
    protected global::System.Web.UI.WebControls.HyperLink hlQuanLyLichLamViec;

    protected global::System.Web.UI.WebControls.Label lblTuNgay;

    protected global::System.Web.UI.WebControls.Label lblDenNgay;

    protected global::Telerik.Web.UI.RadTabStrip rtsLichTheoNgay;

    protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;

    protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;

    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;

    protected global::Telerik.Web.UI.RadWindow LichTuanDialog;

    protected global::Telerik.Web.UI.RadWindow KetXuatDialog;

    protected global::Telerik.Web.UI.RadWindow AddDialog;

    protected global::Telerik.Web.UI.RadWindow AddDialogDay;

    protected global::Telerik.Web.UI.RadWindow AddDialogWeek;

    protected global::Telerik.Web.UI.RadWindow SinhNhatWinDialog;
}
