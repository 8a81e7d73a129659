namespace VOfficeProject.VBNoiBo
{
    public partial class VBMoiNhap_ChuyenXuLy
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::System.Web.UI.WebControls.RadioButtonList rbIsDang;
        protected global::System.Web.UI.WebControls.Label lblPhanLoai;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.CheckBox cbIsMessage;
        protected global::System.Web.UI.WebControls.CheckBox rcbSMS;
        protected global::System.Web.UI.WebControls.CheckBox rcbEmail;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
        protected global::Telerik.Web.UI.RadComboBox rcbTrangThaiXuLy;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected global::Telerik.Web.UI.RadTreeView rtvUserByPhongBan;
        protected global::Telerik.Web.UI.RadButton rbCD;
        protected global::Telerik.Web.UI.RadButton rdCT;
        protected global::Telerik.Web.UI.RadButton rdXLC;
        protected global::Telerik.Web.UI.RadButton rdPH;
        protected global::Telerik.Web.UI.RadButton rdpDeBiet;
        protected global::System.Web.UI.WebControls.LinkButton hlThemCB;
        protected global::System.Web.UI.WebControls.LinkButton hlLamLai;
        protected global::System.Web.UI.WebControls.LinkButton hlXoaCB;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
