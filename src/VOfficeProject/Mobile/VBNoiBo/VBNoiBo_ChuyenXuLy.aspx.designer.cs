namespace VOfficeProject.Mobile.VBNoiBo
{
    public partial class VBNoiBo_ChuyenXuLy
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlClose;
        protected global::System.Web.UI.WebControls.Label lblPhanLoai;
        protected global::System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
        protected global::System.Web.UI.WebControls.DropDownList rcbTrangThaiXuLy;
        protected global::Telerik.Web.UI.RadButton rbCD;
        protected global::Telerik.Web.UI.RadButton rdCT;
        protected global::Telerik.Web.UI.RadButton rdXLC;
        protected global::Telerik.Web.UI.RadButton rdPH;
        protected global::Telerik.Web.UI.RadButton rdpDeBiet;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected global::Telerik.Web.UI.RadTreeView rtvUserByPhongBan;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
    }
}
