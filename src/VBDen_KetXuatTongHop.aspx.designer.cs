public partial class VBDen_KetXuatTongHop
{
    protected global::Telerik.Web.UI.RadComboBox rcbYear;
    protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
    protected global::Telerik.Web.UI.RadComboBox rcbPhanLoai;
    protected global::Telerik.Web.UI.RadComboBox rcbNguoiPheDuyet;
    protected global::Telerik.Web.UI.RadComboBox rcbPhongXuLy;
    protected global::Telerik.Web.UI.RadComboBox rcbThongKeTheo;
    protected global::System.Web.UI.WebControls.TextBox txtSoVanBanDen;
    protected global::System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
    protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected global::Telerik.Web.UI.RadAutoCompleteBox racNoiGui;
    protected global::Telerik.Web.UI.RadDatePicker rdpTuNgay;
    protected global::Telerik.Web.UI.RadDatePicker rdpDenNgay;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::Microsoft.Reporting.WebForms.ReportViewer rpvMain;
}
