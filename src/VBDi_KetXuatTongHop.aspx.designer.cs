public partial class VBDi_KetXuatTongHop
{
    protected global::System.Web.UI.WebControls.LinkButton btnSearch;
    protected global::Telerik.Web.UI.RadComboBox rcbYear;
    protected global::Telerik.Web.UI.RadDatePicker rdpTuNgay;
    protected global::Telerik.Web.UI.RadDatePicker rdpDenNgay;
    protected global::System.Web.UI.WebControls.TextBox txtSoVanBanDen;
    protected global::Telerik.Web.UI.RadComboBox rcbThongKeTheo;
    protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
    protected global::Telerik.Web.UI.RadComboBox rcbPhongXuLy;
    protected global::System.Web.UI.WebControls.TextBox txtNguoiKy;
    protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected global::System.Web.UI.WebControls.TextBox txtTraLoiCongVan;
    protected global::Microsoft.Reporting.WebForms.ReportViewer rpvMain;
}
