namespace VOfficeProject.VBDi
{
    public partial class LTBPhatHanhPreview
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlBack;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblTraLoiCongVan;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblSoVanBan;
        protected global::System.Web.UI.WebControls.Label lblYKien;
        protected global::System.Web.UI.WebControls.Label lblTenLanhDao;
        protected global::System.Web.UI.WebControls.Label lblPhongSoanThao;
        protected global::System.Web.UI.WebControls.Label lblNgayPhatHanh;
        protected global::System.Web.UI.WebControls.Label lblHanXuLy;
        protected global::System.Web.UI.WebControls.Label lblMucMat;
        protected global::System.Web.UI.WebControls.Label lblMucKhan;
        protected global::System.Web.UI.WebControls.CheckBox cbIsHoiBao;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::System.Web.UI.WebControls.Label lblNoiNhanKhac;
        protected global::System.Web.UI.WebControls.Label lblLoaiChiDao;
        protected global::System.Web.UI.WebControls.Label lblLoaiNghiepVu;
        protected global::System.Web.UI.WebControls.Label lblDocReason;
        protected global::System.Web.UI.WebControls.CheckBox rcbIsPager;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divThuHoi;
        protected global::Telerik.Web.UI.RadListBox rlbThuHoi;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divThayThe;
        protected global::Telerik.Web.UI.RadListBox rlbChoiceThayThe;
        protected global::Telerik.Web.UI.RadListBox rlbDVN;
    }
}
