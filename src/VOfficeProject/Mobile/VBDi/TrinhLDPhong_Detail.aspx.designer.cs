namespace VOfficeProject.Mobile.VBDi
{
    public partial class TrinhLDPhong_Detail
    {
        protected global::System.Web.UI.WebControls.LinkButton hlBack;
        protected global::System.Web.UI.WebControls.LinkButton lnkDeNghiPhatHanh;
        protected global::System.Web.UI.WebControls.LinkButton lnkDeNghiTrinhKy;
        protected global::System.Web.UI.WebControls.LinkButton lnkXoa;
        protected global::System.Web.UI.WebControls.Label lblNgayKhoiThao;
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected global::System.Web.UI.WebControls.Label lblLanhDao;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLst;
        protected global::Telerik.Web.UI.RadListView rlvYKienXuLy;
        protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    }
}
