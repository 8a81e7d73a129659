namespace VOfficeProject.LienThong
{
    public partial class LTBVBDen_CapNhatTrangThai
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.Label lblDonViGui;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbTrangThaiXuLy;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtDepartment;
        protected global::System.Web.UI.WebControls.TextBox txtStaff;
        protected global::System.Web.UI.WebControls.TextBox txtMobile;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.Label lblStatus;
    }
}
