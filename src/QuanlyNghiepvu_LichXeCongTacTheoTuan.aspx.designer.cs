public partial class QuanLyNghiepVu_LichXeCongTacTheoTuan
{
    protected global::System.Web.UI.WebControls.Label lblTuNgay;

    protected global::System.Web.UI.WebControls.Label lblDenNgay;

    protected global::System.Web.UI.WebControls.LinkButton btnTruoc;

    protected global::System.Web.UI.WebControls.LinkButton btnSau;

    protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
}
