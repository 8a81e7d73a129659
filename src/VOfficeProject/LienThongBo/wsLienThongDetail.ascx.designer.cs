namespace VOfficeProject.LienThongBo
{
    public partial class wsLienThongDetail
    {
        protected global::System.Web.UI.WebControls.Label lblMa;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrangThai;
        protected global::System.Web.UI.WebControls.Label lblGhiChu;
        protected global::System.Web.UI.WebControls.Label lblNgayBanHanh;
        protected global::System.Web.UI.WebControls.Label lblNgayNhan;
        protected global::System.Web.UI.WebControls.Label lblHanXuLy;
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblLoaiCongVan;
        protected global::System.Web.UI.WebControls.Label lblSteeringType;
        protected global::System.Web.UI.WebControls.Label lblMucKhan;
        protected global::System.Web.UI.WebControls.Label lblNguoiKy;
        protected global::System.Web.UI.WebControls.Label lblChucDanh;
        protected global::System.Web.UI.WebControls.CheckBox rcbPaper;
        protected global::System.Web.UI.WebControls.Label lblDocumentReason;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvDonViNhan;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divThayThe;
        protected global::Telerik.Web.UI.RadListBox rlbChoiceThayThe;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divThuHoi;
        protected global::Telerik.Web.UI.RadListBox rlbThuHoi;
        protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    }
}
