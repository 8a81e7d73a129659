namespace VOfficeProject.TaiLieu
{
    public partial class VanBanPhapQuyDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlAnchor hlBack;
        protected global::System.Web.UI.WebControls.LinkButton lnkThem;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl nav;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.Label lblSoHieu;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblNgayApDung;
        protected global::System.Web.UI.WebControls.Label lblNgayBanHanh;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblNgayHetHieuLuc;
        protected global::System.Web.UI.WebControls.Label lblLinhVuc;
        protected global::System.Web.UI.WebControls.Label lblTinhTrangHieuLuc;
        protected global::System.Web.UI.WebControls.Label lblNguoiKy;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.HyperLink lnkCapNhat;
        protected global::System.Web.UI.WebControls.HyperLink hlXoa;
        protected global::System.Web.UI.WebControls.Literal lMain;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDinhKemLst;
        protected global::Telerik.Web.UI.RadPageView RadPageView2;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
