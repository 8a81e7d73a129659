namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucTraLai
    {
        protected global::System.Web.UI.WebControls.HyperLink hlCapNhat;
        protected global::System.Web.UI.WebControls.LinkButton hlXoa;
        protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow EditDialog;
        protected global::Telerik.Web.UI.RadWindow CapNhatTrangThaiDialog;
        protected global::Telerik.Web.UI.RadWindow ChuyenXuLyDialog;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel LoadingPanel1;
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane4;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::Telerik.Web.UI.RadSplitBar Radsplitbar4;
        protected global::Telerik.Web.UI.RadPane Radpane5;
        protected wcVBCucGuiNgoai vDetail;
    }
}
