namespace VOfficeProject.VBDen
{
    public partial class VBChuaGiaoXuLy_XuLyAll
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadGrid rgVBList;
        protected global::Telerik.Web.UI.RadComboBox rcbTrangThaiXuLy;
        protected global::System.Web.UI.WebControls.TextBox txtYKienXuLy;
    }
}
