namespace VOfficeProject.Mobile.VBDen
{
    public partial class VBDen_ChoYKien
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;

        protected global::System.Web.UI.WebControls.LinkButton hlClose;

        protected global::System.Web.UI.WebControls.Label lblPhanLoai;

        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;

        protected global::System.Web.UI.WebControls.Label lblTrichYeu;

        protected global::System.Web.UI.WebControls.DropDownList rcbTrangThaiXuLy;

        protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;

        protected global::System.Web.UI.WebControls.Label lblStatus;
    }
}
