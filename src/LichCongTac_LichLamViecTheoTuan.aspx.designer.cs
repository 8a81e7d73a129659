public partial class LichCongTac_LichLamViecTheoTuan
{
    protected global::Telerik.Web.UI.RadSplitter Radsplitter3;

    protected global::Telerik.Web.UI.RadPane Radpane2;

    protected global::System.Web.UI.WebControls.Label lblTuNgay;

    protected global::System.Web.UI.WebControls.Label lblDenNgay;

    protected global::System.Web.UI.WebControls.LinkButton btnTruoc;

    protected global::System.Web.UI.WebControls.LinkButton btnSau;

    protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
}
