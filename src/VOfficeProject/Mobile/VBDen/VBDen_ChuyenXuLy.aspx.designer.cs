namespace VOfficeProject.Mobile.VBDen
{
    public partial class VBDen_ChuyenXuLy
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlClose;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblPhanLoai;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::System.Web.UI.WebControls.RadioButtonList rbIsDang;
        protected global::Telerik.Web.UI.RadButton rdPH;
        protected global::Telerik.Web.UI.RadButton rdXLC;
        protected global::Telerik.Web.UI.RadButton rbCD;
        protected global::Telerik.Web.UI.RadButton rdCT;
        protected global::Telerik.Web.UI.RadButton rdpDeBiet;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected global::Telerik.Web.UI.RadTreeView rtvUserByPhongBan;
        protected global::System.Web.UI.WebControls.DropDownList rcbTrangThaiXuLy;
        protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLst;
        protected global::System.Web.UI.WebControls.TextBox txtPIN;
        protected global::System.Web.UI.WebControls.TextBox txtPageNum;
        protected global::System.Web.UI.WebControls.TextBox txtSigX;
        protected global::System.Web.UI.WebControls.TextBox txtSigY;
        protected global::System.Web.UI.WebControls.TextBox txtPageWidth;
        protected global::System.Web.UI.WebControls.TextBox txtPageHeight;
        protected global::System.Web.UI.WebControls.Button btnKySo;
    }
}
