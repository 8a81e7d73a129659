namespace VOfficeProject.Mobile.VBDen
{
    public partial class LienThongTrinhPheDuyet
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlClose;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.Label lblPhanLoai;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbLD;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
