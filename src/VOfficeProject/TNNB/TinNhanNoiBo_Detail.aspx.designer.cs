namespace VOfficeProject.TNNB
{
    public partial class TinNhanNoiBo_Detail
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::Telerik.Web.UI.RadSplitter Radsplitter1;
        protected global::Telerik.Web.UI.RadPane Radpane3;
        protected global::System.Web.UI.WebControls.TextBox txtGuiToi;
        protected global::System.Web.UI.WebControls.Button btnTimVB;
        protected global::Telerik.Web.UI.RadGrid rgGuiToiLst;
        protected global::System.Web.UI.WebControls.TextBox txtTieuDe;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadPane Radpane4;
        protected global::Telerik.Web.UI.RadEditor reNoiDung;
    }
}
