namespace VOfficeProject.QuanLyNghiepVu
{
    public partial class ThongBaoNoiBo_Detail
    {
        protected global::System.Web.UI.WebControls.TextBox txtTieuDe;
        protected global::System.Web.UI.WebControls.TextBox txtNoiDung;
        protected global::Telerik.Web.UI.RadDatePicker rdpTuNgay;
        protected global::Telerik.Web.UI.RadDatePicker rdpDenNgay;
        protected global::Telerik.Web.UI.RadComboBox rcbTrangThai;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
    }
}
