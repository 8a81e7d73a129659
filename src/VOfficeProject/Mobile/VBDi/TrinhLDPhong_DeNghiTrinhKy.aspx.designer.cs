namespace VOfficeProject.Mobile.VBDi
{
    public partial class TrinhLDPhong_DeNghiTrinhKy
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlClose;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbLD;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLst;
        protected global::System.Web.UI.WebControls.Button btnPrev;
        protected global::System.Web.UI.WebControls.Button btnNext;
        protected global::System.Web.UI.WebControls.TextBox txtPageNum;
        protected global::System.Web.UI.WebControls.TextBox txtPIN;
        protected global::System.Web.UI.WebControls.Button btnKySo;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.WebControls.TextBox txtPageWidth;
        protected global::System.Web.UI.WebControls.TextBox txtPageHeight;
        protected global::System.Web.UI.WebControls.TextBox txtSigX;
        protected global::System.Web.UI.WebControls.TextBox txtSigY;
    }
}
