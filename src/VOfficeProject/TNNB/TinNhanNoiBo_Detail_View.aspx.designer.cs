namespace VOfficeProject.TNNB
{
    public partial class TinNhanNoiBo_Detail_View
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadSplitter Radsplitter1;
        protected global::Telerik.Web.UI.RadPane Radpane3;
        protected global::System.Web.UI.WebControls.Label lblTieuDe;
        protected global::System.Web.UI.WebControls.Label lblNgayGui;
        protected global::System.Web.UI.WebControls.Label lblNguoiGui;
        protected global::Telerik.Web.UI.RadGrid rgGuiToiLst;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadPane Radpane4;
        protected global::Telerik.Web.UI.RadEditor reNoiDung;
    }
}
