namespace VOfficeProject.TNNB
{

    public partial class TinNhanNoiBo_ChonTaiKhoan
    {
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel LoadingPanel1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlClose;
        protected global::Telerik.Web.UI.RadSplitter Radsplitter1;
        protected global::Telerik.Web.UI.RadPane Radpane3;
        protected global::System.Web.UI.WebControls.TextBox txtTaiKhoan;
        protected global::System.Web.UI.WebControls.TextBox txtChucVu;
        protected global::System.Web.UI.WebControls.TextBox txtHoVaTen;
        protected global::System.Web.UI.WebControls.TextBox txtPhongBan;
        protected global::System.Web.UI.WebControls.Button btnTimVB;
        protected global::Telerik.Web.UI.RadPane Radpane4;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
    }
}
