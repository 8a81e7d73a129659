namespace VOfficeProject.Mobile.VBDen
{
    public partial class LienThongDetail
    {
        protected global::System.Web.UI.WebControls.LinkButton hlBack;
        protected global::System.Web.UI.WebControls.LinkButton hlVaoSo;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblNgayBanHanh;
        protected global::System.Web.UI.WebControls.Label lblNgayNhan;
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblLoaiCongVan;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PheDuyetContextMenu;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu YKienContextMenu;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    }
}
