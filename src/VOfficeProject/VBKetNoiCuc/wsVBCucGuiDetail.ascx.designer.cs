namespace VOfficeProject.VBKetNoiCuc
{
    public partial class wsVBCucGuiDetail
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter11;
        protected global::Telerik.Web.UI.RadPane Radpane11;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadPane Radpane5;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock3;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanDi;
        protected global::System.Web.UI.WebControls.Label lblSoGhiSo;
        protected global::System.Web.UI.WebControls.Label lblNgayKhoiThao;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblLanhDao;
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblSoTrang;
        protected global::System.Web.UI.WebControls.Label lblSoBan;
        protected global::System.Web.UI.WebControls.Label lblNoiNhan;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::Telerik.Web.UI.RadListView rlvYKienXuLy;
        protected global::Telerik.Web.UI.RadPageView RadPageView2;
        protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    }
}
