public partial class Popup_ChiTietVBDen
{
    protected global::Telerik.Web.UI.RadComboBox rcbNoiGui;
    protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
    protected global::Telerik.Web.UI.RadComboBox rcbMucKhan;
    protected global::Telerik.Web.UI.RadComboBox rcbPhanLoai;
    protected global::Telerik.Web.UI.RadComboBox rcbMucMat;
    protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
    protected global::Telerik.Web.UI.RadDatePicker rdpHanXuLy;
    protected global::System.Web.UI.WebControls.Label lblTrangThaiXuLy;
    protected global::System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
    protected global::System.Web.UI.WebControls.TextBox txtSoVanBanDen;
    protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected global::System.Web.UI.WebControls.TextBox txtNguoiKy;
    protected global::System.Web.UI.WebControls.TextBox txtChucDanh;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    protected global::Telerik.Web.UI.RadGrid rgDinhKem;
}
