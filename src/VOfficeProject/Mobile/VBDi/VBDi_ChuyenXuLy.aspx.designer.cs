namespace VOfficeProject.Mobile.VBDi
{
    public partial class VBDi_ChuyenXuLy
    {
        protected System.Web.UI.WebControls.LinkButton hlSubmit;
        protected System.Web.UI.WebControls.LinkButton hlClose;
        protected System.Web.UI.WebControls.Label lblPhanLoai;
        protected System.Web.UI.WebControls.Label lblSoVanBanGoc;
        protected System.Web.UI.WebControls.Label lblTrichYeu;
        protected System.Web.UI.WebControls.TextBox txtYKienXuLy;
        protected System.Web.UI.WebControls.DropDownList rcbTrangThaiXuLy;
        protected System.Web.UI.WebControls.Label lblStatus;
        protected Telerik.Web.UI.RadButton rbCD;
        protected Telerik.Web.UI.RadButton rdCT;
        protected Telerik.Web.UI.RadButton rdXLC;
        protected Telerik.Web.UI.RadButton rdPH;
        protected Telerik.Web.UI.RadButton rdpDeBiet;
        protected System.Web.UI.WebControls.RadioButtonList rbIsDang;
        protected System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected Telerik.Web.UI.RadTreeView rtvUserByPhongBan;
        protected Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
    }
}
