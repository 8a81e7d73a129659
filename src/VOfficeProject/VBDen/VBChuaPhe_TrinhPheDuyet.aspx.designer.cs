namespace VOfficeProject.VBDen
{
    public partial class VBChuaPhe_TrinhPheDuyet
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblPhanLoai;
        protected global::Telerik.Web.UI.RadComboBox rcbLD;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLst;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
