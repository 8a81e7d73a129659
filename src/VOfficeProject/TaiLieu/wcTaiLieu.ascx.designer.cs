namespace VOfficeProject.TaiLieu
{
    public partial class wcTaiLieu
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter11;
        protected global::Telerik.Web.UI.RadPane Radpane11;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadPane Radpane5;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.Label lblSoHieu;
        protected global::System.Web.UI.WebControls.Label lblNgayBanHanh;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblNgayApDung;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::System.Web.UI.WebControls.Label lblNgayHetHieuLuc;
        protected global::System.Web.UI.WebControls.Label lblLinhVuc;
        protected global::System.Web.UI.WebControls.Label lblTinhTrangHieuLuc;
        protected global::System.Web.UI.WebControls.Label lblNguoiKy;
        protected global::Telerik.Web.UI.RadPageView RadPageView2;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
