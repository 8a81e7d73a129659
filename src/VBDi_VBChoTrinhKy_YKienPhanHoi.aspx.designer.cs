public partial class VBDi_VBChoTrinhKy_YKienPhanHoi
{
    protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
    protected global::System.Web.UI.WebControls.Label lblTrichYeu;
    protected global::System.Web.UI.WebControls.Label lblDinhKem;
    protected global::Telerik.Web.UI.RadComboBox rcbSelectUser;
    protected global::Telerik.Web.UI.RadTreeView rtvUserByPhongBan;
    protected global::Telerik.Web.UI.RadButton rdCT;
    protected global::Telerik.Web.UI.RadButton rdPH;
    protected global::System.Web.UI.WebControls.LinkButton hlThemCB;
    protected global::System.Web.UI.WebControls.LinkButton hlXoaCB;
    protected global::System.Web.UI.WebControls.LinkButton hlLamLai;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
    protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
}
