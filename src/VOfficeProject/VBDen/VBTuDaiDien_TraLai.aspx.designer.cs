namespace VOfficeProject.VBDen
{
    public partial class VBTuDaiDien_TraLai
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::System.Web.UI.WebControls.Label lblPhanLoai;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
        protected global::System.Web.UI.WebControls.Label lblStatus;
    }
}
