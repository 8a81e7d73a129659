public partial class VBDen_wcVBDenNhatKy
{
    protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
    protected global::System.Web.UI.WebControls.Label lblSoVanBanDen;
    protected global::System.Web.UI.WebControls.Label lblNgayBanHanh;
    protected global::System.Web.UI.WebControls.Label lblNgayNhan;
    protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
    protected global::System.Web.UI.WebControls.Label lblHanXuLy;
    protected global::System.Web.UI.WebControls.Label lblTrichYeu;
    protected global::System.Web.UI.WebControls.Label lblGhiChu;
    protected global::System.Web.UI.WebControls.Label lblLoaiCongVan;
    protected global::System.Web.UI.WebControls.Label lblMucMat;
    protected global::System.Web.UI.WebControls.Label lblMucKhan;
    protected global::System.Web.UI.WebControls.Label lblNguoiKy;
    protected global::System.Web.UI.WebControls.Label lblChucDanh;
    protected global::System.Web.UI.WebControls.Label lblDinhKem;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    protected global::Telerik.Web.UI.RadListView rlvYKienXuLy;
    protected global::Telerik.Web.UI.RadListView rlvNhatKy;
}
