namespace VOfficeProject.Mobile.VBDi
{
    public partial class VBDaKy_Detail
    {
        protected global::System.Web.UI.WebControls.LinkButton hlBack;
        protected global::System.Web.UI.WebControls.LinkButton lnkLaySo;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.Label lblNgayKhoiThao;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblLanhDao;
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PheDuyetContextMenu;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu YKienContextMenu;
        protected global::Telerik.Web.UI.RadPageView RadPageView3;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLst;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::Telerik.Web.UI.RadListView rlvYKienXuLy;
        protected global::Telerik.Web.UI.RadPageView RadPageView2;
        protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    }
}
