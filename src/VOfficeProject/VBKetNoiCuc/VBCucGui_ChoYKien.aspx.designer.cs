namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucGui_ChoYKien
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbTrangThaiXuLy;
        protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
        protected global::Telerik.Web.UI.RadCodeBlock rad_block;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::System.Web.UI.WebControls.Label lblStatus;
    }
}
