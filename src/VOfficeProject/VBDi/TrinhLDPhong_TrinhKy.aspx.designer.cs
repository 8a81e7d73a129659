namespace VOfficeProject.VBDi
{
    public partial class TrinhLDPhong_TrinhKy
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.Label lblNgayKhoiThao;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblLanhDao;
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLst;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::Telerik.Web.UI.RadComboBox rcbLD;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::Telerik.Web.UI.RadComboBox rcbFilesLstKySo;
        protected global::System.Web.UI.WebControls.Button btnPrev;
        protected global::System.Web.UI.WebControls.Button btnNext;
        protected global::System.Web.UI.WebControls.TextBox txtPageNum;
        protected global::System.Web.UI.WebControls.TextBox txtPIN;
        protected global::System.Web.UI.WebControls.Button btnKySo;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;
        protected global::System.Web.UI.WebControls.TextBox txtPageWidth;
        protected global::System.Web.UI.WebControls.TextBox txtPageHeight;
        protected global::System.Web.UI.WebControls.TextBox txtSigX;
        protected global::System.Web.UI.WebControls.TextBox txtSigY;
    }
}
