namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBGuiCuc_TuVBDi
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadComboBox rcbNoiGui;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected global::System.Web.UI.WebControls.TextBox txtNguoiKy;
        protected global::System.Web.UI.WebControls.TextBox txtChucDanh;
        protected global::Telerik.Web.UI.RadComboBox rcbMucMat;
        protected global::Telerik.Web.UI.RadComboBox rcbMucKhan;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
