public partial class VBDi_VBChuaGiaoXuLy_ChuyenXuLyAll
{
    protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
    protected global::System.Web.UI.WebControls.LinkButton hlLamLai;
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::Telerik.Web.UI.RadGrid rgVBList;
    protected global::System.Web.UI.WebControls.RadioButtonList rbIsDang;
    protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
    protected global::Telerik.Web.UI.RadTreeView rtvUserByPhongBan;
    protected global::Telerik.Web.UI.RadButton rbCD;
    protected global::Telerik.Web.UI.RadButton rdCT;
    protected global::Telerik.Web.UI.RadButton rdPH;
    protected global::Telerik.Web.UI.RadButton rdXLC;
    protected global::System.Web.UI.WebControls.LinkButton hlThemCB;
    protected global::System.Web.UI.WebControls.LinkButton hlXoaCB;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    protected global::Telerik.Web.UI.RadComboBox rcbTrangThaiXuLy;
    protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
}
